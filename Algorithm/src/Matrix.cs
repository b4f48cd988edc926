namespace Algorithm
{
    /// <summary>
    /// A dense matrix of doubles.
    /// </summary>
    public class Matrix
    {
        private readonly double[,] elements;

        /// <summary>
        /// Square n x n matrix.
        /// </summary>
        public Matrix(int n) : this(n, n)
        {
        }

        public Matrix(int rows, int cols)
        {
            elements = new double[rows, cols];
        }

        public double this[int i, int j]
        {
            get { return elements[i, j]; }
            set { elements[i, j] = value; }
        }

        /// <summary>
        /// Row count.
        /// </summary>
        public int RowCount()
        {
            return elements.GetLength(0);
        }

        /// <summary>
        /// Column count.
        /// </summary>
        public int ColumnCount()
        {
            return elements.GetLength(1);
        }
    }
}
