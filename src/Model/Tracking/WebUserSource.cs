/*
 * Tracks an external ad source by Id and SonId, with a BillingType that selects first-visit or
 * latest-visit counting. Save creates a blank instance and calls Load on it. When that instance's
 * IsValid holds, Save computes a date one or seven days ahead, depending on BillingType.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Selnotec.Domain.Model.Tracking
{
    /// <summary>
    /// 用户访问来源跟踪
    /// </summary>
    public class WebUserSource
    {

        /// <summary>
        /// 外部广告来源ID
        /// </summary>
        private string id;

        /// <summary>
        /// 外部广告来源次ID
        /// </summary>
        private string sonId;

        /// <summary>
        /// 统计方式
        /// <para>0 首个访问来源</para>
        /// <para>1 最近的访问来源</para>
        /// </summary>
        private int billingType;

        public WebUserSource()
        {}

        /// <summary>
        /// Sets both ids through the properties; BillingType stays 0.
        /// </summary>
        public WebUserSource(string id, string sonId)
        {
            this.Id = id;
            this.SonId = sonId;
        }

        /// <summary>
        /// 外部广告来源Id
        /// </summary>
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }


        /// <summary>
        /// 外部广告来源次Id
        /// </summary>
        public string SonId
        {
            get
            {
                return this.sonId;
            }
            set {
                this.sonId = value;
            }
        }

        /// <summary>
        /// 统计方式
        /// <para>0 首个访问来源</para>
        /// <para>1 最近的访问来源</para>
        /// </summary>
        public int BillingType
        {
            get
            {
                return this.billingType;
            }
            set
            {
                this.billingType = value;
            }
        }

        /// <summary>
        /// 是否有值
        /// </summary>
        public bool IsValid
        {
            get
            {
                // True when Id is null or empty, so a blank instance reports IsValid and one with
                // an Id does not.
                return String.IsNullOrEmpty(this.Id);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // dbSource is a new instance, so its Id starts null and IsValid is true unless Load
            // sets Id.
            WebUserSource dbSource = new WebUserSource();
            dbSource.Load();

            if (dbSource.IsValid)//为空
            {
                // BillingType 0 gives now plus seven days. Any other value, not only 1, gives now
                // plus one day. Both use local DateTime.Now.
                DateTime td=this.BillingType==0?DateTime.Now.AddDays(7):DateTime.Now.AddDays(1);
            }
            
        }

        /// <summary>
        /// 加载
        /// </summary>
        public void Load()
        {
        }
    }
}
