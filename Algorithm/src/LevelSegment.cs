namespace Algorithm
{
    /// <summary>
    /// A route segment record identified by its end point.
    /// </summary>
    public class LevelSegment
    {
        /// <summary>
        /// 测段点号
        /// </summary>
        public string Name;

        public double HeightDifference;

        /// <summary>
        /// 测站总数
        /// </summary>
        public int Count;

        public double Length;

        public double Correction;

        public double CorrectedHeightDifference;

        public double Value;

        /// <summary>
        /// 指定端点和数值
        /// </summary>
        /// <param name="point">端点号</param>
        /// <param name="length"></param>
        public LevelSegment(string point, double length)
        {
            // Only the name and the value are set here; the counts and heights keep their default
            // of 0.
            Name = point;
            Value = length;
        }

        /// <summary>
        /// 完整路线文本信息
        /// </summary>
        /// <param name="point">端点号</param>
        /// <param name="stationCount">测站数</param>
        /// <param name="length"></param>
        /// <param name="height"></param>
        public LevelSegment(string point, int stationCount, double length, double height)
        {
            Name = point;
            Count = stationCount;
            Length = length;
            HeightDifference = height;
        }

        /// <summary>
        /// 指定路线文本数据
        /// </summary>
        /// <param name="txt">原始文本</param>
        public LevelSegment(string txt)
        {
            // The text is "name;value". A text without ';' throws on the second index, and a value
            // that fails to parse becomes 0.
            var parts = txt.Split(';');
            Name = parts[0];
            double.TryParse(parts[1], out Value);
        }
    }
}
