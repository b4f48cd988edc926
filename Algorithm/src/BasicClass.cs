/*
 * Base for general algorithm classes: every member is a virtual hook with an empty default, so a
 * subclass overrides only the steps it needs, and the output methods fall back to
 * simpleResultOutput.
 */
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 基类（通用算法）
    /// </summary>
    public abstract class BasicClass
    {
        #region 公共方法

        /// <summary>
        /// 构造函数
        /// </summary>
        protected BasicClass() { }

        /// <summary>
        /// 单个算法或分段计算
        /// </summary>
        public virtual void calculation()
        {

        }

        /// <summary>
        /// 参数计算
        /// </summary>
        public virtual void parameterCalculate()
        {
        }

        /// <summary>
        /// 计算结果格式化输出
        /// </summary>
        public virtual List<string> resultOutput()
        {
            // Delegates to simpleResultOutput, so a subclass that overrides only the brief output
            // also changes this result and GetOutputLines.
            return simpleResultOutput();
        }
        public virtual void FinishCalculation()
        {
        }
        
        /// <summary>
        /// 概略的输出文本
        /// </summary>
        public virtual List<string> simpleResultOutput()
        {
            // A new empty list on each call, so callers may add to it without affecting later
            // calls.
            return new List<string>();
        }

        /// <summary>
        /// 导出计算结果空白表格
        /// </summary>
        /// <returns>空白表格</returns>
        public virtual List<string> CreateEmptyResultList()
        {
            return new List<string>();
        }

        #endregion
        public virtual List<string> GetOutputLines()
        {
            return simpleResultOutput();
        }

        public virtual void ClearState()
        {
        }
    }
}
