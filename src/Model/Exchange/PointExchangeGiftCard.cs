/*
 * Holds what exchanging points for a gift card needs: the card batch number, the face value kept
 * as text, and the number of points the exchange costs. Every property reads and writes its
 * backing field directly with no checks, so null text or a zero or negative point count is stored
 * as given.
 */
namespace Selnotec.Domain.Model.Exchange
{
    /// <summary>
    /// 积分兑换礼品卡领域模型
    /// </summary>
    public class PointExchangeGiftCard
    {
        # region 属性

        private string cardNoBatch;

        /// <summary>
        /// 礼品卡批次号
        /// </summary>
        public string CardNoBatch
        {
            get
            {
                return cardNoBatch;
            }
            set
            {
                cardNoBatch = value;
            }
        }

        private string faceValue;

        /// <summary>
        /// 面值
        /// </summary>
        public string FaceValue
        {
            get
            {
                return faceValue;
            }
            set
            {
                faceValue = value;
            }
        }

        private int needPoints;

        /// <summary>
        /// 兑换所需积分
        /// </summary>
        public int NeedPoints
        {
            get
            {
                return needPoints;
            }
            set
            {
                needPoints = value;
            }
        }
 
        #endregion

    }
} 
