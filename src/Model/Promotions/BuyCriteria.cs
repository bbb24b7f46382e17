/*
 * Ordered list of buy-condition groups. ChangeOnlinedTo lets an online promotion adopt a new
 * definition only group by group, each paired with the group at the same position.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions {
    [Serializable]
    public class BuyCriteria {
        private List<BuyCriteriaGroup> groups;
        public List<BuyCriteriaGroup> Groups {
            get { return groups ?? (groups = new List<BuyCriteriaGroup>()); }
            set { groups = value; }
        }

        public void ChangeOnlinedTo(BuyCriteria criteria) {
            int len = Groups.Count;
            int lenToChange = criteria.Groups.Count;

            // The group count must match because groups are paired by index, so two groups cannot
            // become three.
            if (len != lenToChange)
                throw new CannotChangeBuyCriteriaException(
                    string.Format(@"Can not change number of groups(from {0} to {1}) of buy criteria!",
                                                    len, lenToChange), this, criteria);

            // i is declared outside the loop so the catch can report which group failed. Any
            // exception is wrapped, and groups before i keep the changes already made to them.
            int i = 0;
            try {
                for (; i < len; i++) {
                    BuyCriteriaGroup group = Groups[i];
                    BuyCriteriaGroup groupToChange = criteria.Groups[i];
                    group.ChangeOnlinedTo(groupToChange);
                }
            } catch (Exception e) {
                throw new CannotChangeBuyCriteriaException(
                    string.Format("Can not change buy criteria group[{1}]: {0}", e.Message, i), this, criteria);
            }
        }
    }
}
