/*
 * Serializable bundle of promotions, discrepancies and preferentials, with a type and a message.
 * The lists are created empty on first read. Union merges another suggestion's lists into this
 * one, and Cart.AddSuggest indexes the presents found in the preferentials.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class Suggestion
    {
        private List<PromotionInfo> promotions;

        private List<Discrepancy> discrepancyList;

        private List<Preferential> preferentialList;

        private String type;

        private String suggestMessage;

        public List<PromotionInfo> Promotions
        {
            get { return promotions ?? (promotions = new List<PromotionInfo>()); }
            set { promotions = value; }
        }

        /// <summary>
        /// Type
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public bool IsEmptySuggest
        {
            // True only when Type and SuggestMessage are null or empty and all three lists are
            // empty. Reading it creates any list not yet created.
            get { return string.IsNullOrEmpty(type) && string.IsNullOrEmpty(SuggestMessage)
                    && Discrepancies.Count == 0 && Preferentials.Count == 0 && Promotions.Count == 0; }
        }

        public string SuggestMessage
        {
            get { return suggestMessage; }
            set { suggestMessage = value; }
        }

        public List<Discrepancy> Discrepancies
        {
            get { return discrepancyList ?? (discrepancyList = new List<Discrepancy>()); }
            set { discrepancyList = value; }
        }

        public List<Preferential> Preferentials
        {
            get { return preferentialList ?? (preferentialList = new List<Preferential>()); }
            set { preferentialList = value; }
        }

        public Suggestion Union(Suggestion suggestion)
        {
            // Appends to this instance and returns it rather than building a new suggestion. The
            // argument's Type and SuggestMessage are not merged.
            this.Promotions.AddRange(suggestion.Promotions);
            this.Discrepancies.AddRange(suggestion.Discrepancies);
            this.Preferentials.AddRange(suggestion.Preferentials);
            return this;
        }
    }
}
