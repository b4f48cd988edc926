/*
 * Computes the rank of a matrix by Gaussian elimination on a copy held as a jagged array of
 * doubles. Each entry point copies its input, sorts rows by leading zero count, then repeats one
 * elimination step and a re-sort until the rows are in echelon form. It then sets entries within
 * 0.00001 of zero to exactly zero and counts the rows above the first all-zero row. The private
 * helpers share that tolerance and work in place on the copy, never on the caller's data.
 */
using System;

namespace Algorithm
{
    /// <summary>
    /// Summary: to compute the rank
    /// </summary>
    ///
    public static class MatrixRank
    {
        /// <summary>
        /// Copies the Matrix entries row by row into a jagged array and passes it to
        /// ComputeRankOfArray, which copies it again before working on it.
        /// </summary>
        public static int RankOf(Matrix m)
        {
            double[][] matrix = new double[m.RowCount()][];
            for (int i = 0; i < m.RowCount(); i++)
            {
                matrix[i] = new double[m.ColumnCount()];
                for (int j = 0; j < m.ColumnCount(); j++)
                    matrix[i][j] = m[i, j];
            }
            return ComputeRankOfArray(matrix);
        }


        /// <summary>
        /// A matrix counts as echelon when each row's leading zero count is strictly greater than
        /// the row above, or the row is all zeros. Values within 0.00001 of zero count as zeros here,
        /// as in the other leading-zero counts. Row 0's length is used as the width, so rows are
        /// assumed to share one length.
        /// </summary>
        private static bool IsEchelon(double[][] matrix)
        {
            int[] zeroNum=new int[matrix.Length];
            for (int i = 0; i < matrix.Length; i++)
            {
                for (int j = 0; j < matrix[i].Length; j++)
                {
                    if (IsNearZero(matrix[i][j]))
                        zeroNum[i]++;
                    else
                        break;
                }
            }
            for (int i = 1; i < zeroNum.Length; i++)
            {
                // A row passes if it has strictly more leading zeros than the row above, or if it
                // is all zeros, so consecutive all-zero rows pass while two rows with pivots in
                // the same column fail.
                if (zeroNum[i] > zeroNum[i - 1] || zeroNum[i] == matrix[0].Length)
                    continue;
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Performs one row reduction: it finds the first pair of neighbouring rows whose pivots
        /// share a column and subtracts a multiple of the upper row from the lower one.
        /// </summary>
        private static void EliminateStep(double[][] matrix)
        {
            int[] zeronum=new int[matrix.Length];
            for (int i = 0; i < matrix.Length; i++)
            {
                for (int j = 0; j < matrix[i].Length; j++)
                {
                    if (IsNearZero(matrix[i][j]))
                        zeronum[i]++;
                    else
                        break;
                }
            }
            for (int i = 1; i < zeronum.Length; i++)
            {
                // All-zero rows are skipped, because their count equals the width and they have no
                // pivot to cancel.
                if (zeronum[i] == zeronum[i-1] && zeronum[i]!=matrix[0].Length)
                {
                    // t1 is the upper row's pivot. It cannot be zero, because zeronum points at
                    // the first entry larger than 0.00001 in size.
                    double t1 = matrix[i - 1][zeronum[i - 1]];
                    double t2 = matrix[i][zeronum[i]];
                    // The pivot is set to exactly 0 rather than computed, so the lower row always
                    // gains a leading zero. Example: with upper row [2, 4] and lower row [1, 3],
                    // t1 = 2 and t2 = 1, and the lower row becomes [0, 3 - 4*1/2] = [0, 1].
                    matrix[i][zeronum[i]] = 0;
                    for (int m = zeronum[i] + 1; m < matrix[i].Length; m++)
                    {
                        double x = matrix[i - 1][m];
                        matrix[i][m] -= x * t2 / t1;
                    }
                    // Only the first matching pair is reduced per call, and the caller re-sorts
                    // and calls again until IsEchelon holds.
                    break;
                }
            }
        }

        /// <summary>
        /// Follows the same copy-and-delegate path as RankOf.
        /// </summary>
        public static int ComputeRank(Matrix m)
        {
            double[][] matrix = new double[m.RowCount()][];
            for (int i = 0; i < m.RowCount(); i++)
            {
                matrix[i] = new double[m.ColumnCount()];
                for (int j = 0; j < m.ColumnCount(); j++)
                    matrix[i][j] = m[i, j];
            }
            return ComputeRankOfArray(matrix);
        }

        /// <summary>
        /// Returns the index of the first row whose entries are all exactly 0, or the row count if
        /// there is none. Sorting puts all-zero rows last, so this index is the number of nonzero
        /// rows, which is the rank.
        /// </summary>
        private static int CountNonZeroRows(double[][] matrix)
        {
            int end = -1;
            bool allZero = true;
            for (int i = 0; i < matrix.Length; i++)
            {
                allZero = true;
                for (int j = 0; j < matrix[0].Length; j++)
                {
                    // The exact comparison relies on ClearNearZero having run first.
                    if (matrix[i][j] != 0)
                    {
                        allZero = false;
                        break;
                    }
                }
                if (allZero)
                {
                    end = i;
                    break;
                }
            }
            if (end == -1)
            {
                end = matrix.Length;
            }
            return end;
        }

        /// <summary>
        /// Orders rows by leading zero count, so rows with more leading zeros sink down. The counts
        /// are taken once, before any swap, and move with their rows.
        /// </summary>
        private static void SortRows(double[][] matrix)
        {
            int[] zeroNum=new int[matrix.Length];
            for (int i = 0; i < matrix.Length; i++)
            {
                for (int j = 0; j < matrix[i].Length; j++)
                {
                    if (IsNearZero(matrix[i][j]))
                        zeroNum[i]++;
                    else
                        break;
                }
            }

            // For each position i, any later row with fewer leading zeros is swapped in, so
            // position i ends up with the smallest remaining count and all-zero rows settle at the
            // bottom.
            for (int i = 0; i < zeroNum.Length; i++)
            {
                for (int j = i; j < zeroNum.Length; j++)
                {
                    if (zeroNum[i] > zeroNum[j])
                    {
                        double[] k = matrix[i];
                        matrix[i] = matrix[j];
                        matrix[j] = k;
                        int count = zeroNum[i];
                        zeroNum[i] = zeroNum[j];
                        zeroNum[j] = count;
                    }
                }
            }
        }

        /// <summary>
        /// This is the shared tolerance: a value whose magnitude is at most 0.00001, boundary
        /// included, counts as zero.
        /// </summary>
        private static bool IsNearZero(double value)
        {
            return Math.Abs(value) <= 0.00001;
        }

        private static void ClearNearZero(double[][] matrix)
        {
            for (int i = 0; i < matrix.Length; i++)
            {
                for (int j = 0; j < matrix[0].Length; j++)
                {
                    if (IsNearZero(matrix[i][j]))
                    {
                        matrix[i][j] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Copies m into fresh arrays so that the in-place sorting and elimination never alter the
        /// caller's rows, and a null or zero-row input gives rank 0.
        /// </summary>
        public static int ComputeRankCopy(double[][] m)
        {
            if(m==null||m.Length==0)
                return 0;

            double[][] matrix = new double[m.Length][];
            for (int i = 0; i < matrix.Length; i++)
            {
                matrix[i] = new double[m[i].Length];
            }

            for (int i = 0; i < m.Length; i++)
            {
                for (int j = 0; j < m[0].Length; j++)
                {
                    matrix[i][j] = m[i][j];
                }
            }

            // Sorting first lets IsEchelon and EliminateStep compare only neighbouring rows.
            SortRows(matrix);
            while (IsEchelon(matrix) == false)
            {
                EliminateStep(matrix);
                SortRows(matrix);
            }
            // The leading-zero counts already take values within 0.00001 as zero; the cleanup then
            // clears them so that the row count sees them as zero too.
            ClearNearZero(matrix);
            int end = CountNonZeroRows(matrix);
            return end;
        }

        /// <summary>
        /// Runs the same steps as ComputeRankCopy. Example: for [[1,2],[2,4]], sorting leaves the
        /// order unchanged and one step turns row 1 into [0, 4 - 2*2/1] = [0, 0], so the matrix is
        /// echelon and the rank is 1.
        /// </summary>
        public static int ComputeRankOfArray(double[][] m)
        {
            if (m == null || m.Length == 0)
                return 0;

            double[][] matrix = new double[m.Length][];
            for (int i = 0; i < matrix.Length; i++)
            {
                matrix[i] = new double[m[i].Length];
            }

            for (int i = 0; i < m.Length; i++)
            {
                for (int j = 0; j < m[0].Length; j++)
                {
                    matrix[i][j] = m[i][j];
                }
            }

            SortRows(matrix);
            while (IsEchelon(matrix) == false)
            {
                EliminateStep(matrix);
                SortRows(matrix);
            }
            ClearNearZero(matrix);
            int end = CountNonZeroRows(matrix);
            return end;
        }
    }
}
