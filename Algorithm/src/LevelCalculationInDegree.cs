/*
 * Defines the contract for leveling calculations over a list of LevelStation records: adding,
 * removing and checking stations, running the calculation into a caller-supplied list of lines,
 * and producing observation, height and adjustment tables. No member is abstract; each default
 * does nothing or returns a fixed value (true, false, 0, an empty string or null), so a subclass
 * must override every step its callers use. Callers that read the list and table methods must
 * allow for null, because that is what the defaults return.
 */
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// 水准测量抽象基类
    /// </summary>
    public abstract class LevelCalculationInDegree
    {
        #region 公共方法

        /// <summary>
        /// 构造函数
        /// </summary>
        protected LevelCalculationInDegree() { }

        /// <summary>
        /// 正计算
        /// </summary>
        public virtual void calculate(ref List<string> output, bool isNeedGrossErrorEliminateRecord = false)
        {
        }

        /// <summary>
        /// 检查数据是否规范，若有错误添加在output里
        /// </summary>
        /// <returns> 数据规范？</returns>
        public virtual bool checkDataStandard(ref List<string> output)
        {
            // The default reports the data as standard and adds nothing to output, so a subclass
            // that does not override this lets any input through to the calculation.
            return true;
        }

        /// <summary>
        /// 添加新测站
        /// </summary>
        public virtual void addNewStation(LevelStation rear, LevelStation fore = null)
        {

        }

        /// <summary>
        /// 修改终点点号
        /// </summary>
        public virtual void modifyEndPtNumber(string name)
        {

        }

        /// <summary>
        /// 删除测站
        /// </summary>
        public virtual void removeStation(int stationNumberIndex)
        {
        }

        /// <summary>
        /// 是否需要强制数据有效
        /// </summary>
        public virtual bool getIsCheckAndAlert()
        {
            return false;
        }

        /// <summary>
        /// 是否是纯数字水准仪
        /// </summary>
        public virtual bool getIsDigitalLevel()
        {
            return false;
        }

        /// <summary>
        /// 是否是计算模式（true:计算,false:验算）
        /// </summary>
        public virtual bool getIsCaluclateMode()
        {
            // False by default, which per the summary means check mode rather than calculate mode.
            return false;
        }

        /// <summary>
        /// 预先修正
        /// </summary>
        public virtual double getPreCorrection()
        {
            return 0;
        }

        /// <summary>
        /// 限差计算
        /// </summary>
        public virtual string calculateLimitf(double f)
        {
            // The default ignores the misclosure f and returns an empty limit text.
            return "";
        }

        public virtual string FormatDistance(double distance)
        {
            return "";
        }

        /// <summary>
        /// 判断某站数据
        /// </summary>
        public virtual bool checkStation(LevelStation station, ref string output, ref List<string> outErrorIndex)
        {
            // Returns false and leaves output and outErrorIndex unchanged; checkSingleStation,
            // TryCheckStationLevel and TryValidateStation have the same shape and the same
            // default.
            return false;
        }

        /// <summary>
        /// 判断某站数据
        /// </summary>
        public virtual bool checkSingleStation(LevelStation station, ref string output, ref List<string> outErrorIndex)
        {
            return false;
        }
        /// <summary>
        /// 获得测站列表
        /// </summary>
        public virtual List<LevelStation> getStations()
        {
            // Returns null rather than an empty list, so callers that iterate the result must
            // check for null first; GetStationList has the same default.
            return null;
        }

        public virtual List<LevelStation> GetStationList()
        {
            return null;
        }

        /// <summary>
        /// 获取单个测站的文本数据
        /// </summary>
        /// <param name="stationIndex">测站下标</param>
        /// <param name="correctionNumber">改正数</param>
        public virtual string getStationStr(int stationIndex, out float correctionNumber)
        {
            // An out parameter must be assigned before returning, so the default writes 1.5f even
            // though it returns no station text; GetHeightReading does the same.
            correctionNumber = 1.5f;
            return null;
        }

        /// <summary>
        /// 观测记录输出
        /// </summary>
        public virtual string[] ConsoleObservationRecord()
        {
            // Null by default, as are GetDetailLines, ConsoleHeightTable,
            // ConsoleDetailedAdjustmentTable, GetSummaryLines and GetHeightTableLines.
            return null;
        }

        public virtual string[] GetDetailLines()
        {
            return null;
        }

        /// <summary>
        /// 处理成果表（高程表）的数据
        /// </summary>
        public virtual string[] ConsoleHeightTable()
        {
            return null;
        }

        /// <summary>
        /// 处理成果表（详细平差表）的数据
        /// </summary>
        public virtual string[] ConsoleDetailedAdjustmentTable()
        {
            return null;
        }

        /// <summary>
        /// 重置计算
        /// </summary>
        public virtual void setInitialParas()
        {

        }


        #endregion

        #region 中间转化方法

        public virtual string[] GetSummaryLines()
        {
            return null;
        }

        public virtual string[] GetHeightTableLines()
        {
            return null;
        }

        public virtual double GetTotalDistance()
        {
            return 0;
        }
        #endregion

        #region 特殊方法
        public virtual void SetDigitCount(int num)
        {
            // The default ignores num and has no effect.
            return;
        }

        public virtual void SetStationName(string name)
        {
        }

        public virtual bool ValidateInput(ref List<string> output)
        {
            // ValidateInput defaults to true while IsValid defaults to false, so the two disagree
            // unless a subclass overrides both.
            return true;
        }

        public virtual bool IsValid()
        {
            return false;
        }

        /// <summary>
        /// 判断改正数验算是否有错
        /// </summary>
        public virtual bool HasCheckErrors()
        {
            return false;
        }

        public virtual bool IsBalanced()
        {
            return false;
        }

        /// <summary>
        /// Takes the fore station first and an optional rear, the reverse of addNewStation's order,
        /// so arguments must follow the order of the method being called.
        /// </summary>
        public virtual void AddStationPair(LevelStation fore, LevelStation rear = null)
        {

        }

        public virtual bool TryCheckStationLevel(LevelStation station, ref string output, ref List<string> out_err_key)
        {
            return false;
        }

        public virtual bool TryValidateStation(LevelStation station, ref string output, ref List<string> out_err_key)
        {
            return false;
        }

        public virtual void ResetCalculation()
        {
        }

        /// <summary>
        /// The default leaves the list unchanged; like calculate, it takes the list by ref with an
        /// optional flag.
        /// </summary>
        public virtual void AppendOutput(ref List<string> output, bool flag = false)
        {
        }

        public virtual string outputStrs()
        {
            return null;
        }

        public virtual string GetLastMessage()
        {
            return null;
        }
        #endregion

        #region 数据格式化
        
        public virtual string GetHeightReading(int index, out float correctionNumber)
        {
            correctionNumber = 1.5f;
            return null;
        }
        #endregion

    }
}
