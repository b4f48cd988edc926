/*
 * Declares the pattern choices and connection kinds as two plain enums.
 */
namespace Algorithm
{
    public enum Pattern { FrontFirst, FrontBack, Complex1, Complex2 };

    public enum ConnectionKind {BranchNumber, Close,Connexio,ReturnBranch};
}
