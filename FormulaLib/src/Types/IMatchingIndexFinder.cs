/*
 * Contract for locating the index that closes a bracket at a given index.
 */
namespace FormulaLib.Types
{
    interface IMatchingIndexFinder
    {
        int GetMatchingIndex(string s, int index);
    }
}
