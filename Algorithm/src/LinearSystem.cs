using System;

namespace Algorithm
{
    /// <summary>
    /// The system A·x = b for a square A.
    /// </summary>
    public class LinearSystem
    {
        private readonly Matrix a;
        private readonly Matrix b;

        public LinearSystem(Matrix a, Matrix b)
        {
            this.a = a;
            this.b = b;
        }

        /// <summary>
        /// Writes the solution into x (n x 1) by Gaussian elimination with partial pivoting.
        /// A and b are left unchanged. The caller checks the rank first.
        /// </summary>
        public void Solve(Matrix x)
        {
            int n = a.RowCount();
            double[,] m = new double[n, n + 1];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                    m[i, j] = a[i, j];
                m[i, n] = b[i, 0];
            }
            for (int k = 0; k < n; k++)
            {
                int pivot = k;
                for (int i = k + 1; i < n; i++)
                    if (Math.Abs(m[i, k]) > Math.Abs(m[pivot, k]))
                        pivot = i;
                for (int j = k; j <= n; j++)
                {
                    double t = m[k, j];
                    m[k, j] = m[pivot, j];
                    m[pivot, j] = t;
                }
                for (int i = k + 1; i < n; i++)
                {
                    double f = m[i, k] / m[k, k];
                    for (int j = k; j <= n; j++)
                        m[i, j] -= f * m[k, j];
                }
            }
            for (int i = n - 1; i >= 0; i--)
            {
                double s = m[i, n];
                for (int j = i + 1; j < n; j++)
                    s -= m[i, j] * x[j, 0];
                x[i, 0] = s / m[i, i];
            }
        }
    }
}
