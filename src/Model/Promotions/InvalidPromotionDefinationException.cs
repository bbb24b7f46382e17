/*
 * Domain exception for a promotion whose definition is invalid; its message names the promotion's
 * id and name plus the detail text.
 */
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
	/// <summary>
	/// 促销规则无效异常
	/// </summary>
	public class InvalidPromotionDefinationException : DomainException
	{
		private readonly IPromotion promotion;

		/// <summary>
		/// 促销规则无效异常
		/// </summary>
		/// <param name="promotion">无效的规则</param>
		/// <param name="detailMessage">消息</param>
		public InvalidPromotionDefinationException(IPromotion promotion, string detailMessage) :
			base(string.Format("Promotion(id:{0},name:{1}) defination is invalid: {2}!", promotion.Id, promotion.Name, detailMessage))
		{
			// promotion.Id is read while building the base message, so a null promotion throws
			// before this line runs.
			this.promotion = promotion;
		}

		/// <summary>
		/// 获取促销规则
		/// </summary>
		public IPromotion Promotion
		{
			get { return promotion; }
		}
	}
}
