/*
 * A present slot in a promotion: its id, position index, whether it is optional, the criteria it
 * may be chosen from, and the selection made. IsInCart starts true and feeds IsSelected.
 * ChangeOnlinedTo checks that a present keeps its id, its optionality and its number of options.
 * It then passes each pair of options, matched by position, to PresentCriteria.ChangeOnlinedTo.
 */
using System;
using System.Collections.Generic;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class Present
    {
        private string id;
        
        private int index;
        
        private bool isInCart = true;

        private bool isOptional;

        private PromotionInfo promotee;

        private SelectedPresent selected;

        private List<PresentCriteria> selectionOptions;

        public List<PresentCriteria> SelectionOptions
        {
            get { return selectionOptions ?? (selectionOptions = new List<PresentCriteria>()); }
            set { selectionOptions = value; }
        }

        public bool IsInCart
        {
            get { return isInCart; }
            set { isInCart = value; }
        }

        public bool IsOptional
        {
            get { return isOptional; }
            set { isOptional = value; }
        }

        public SelectedPresent Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public PromotionInfo Promotee
        {
            get { return promotee; }
            set { promotee = value; }
        }

        /// <summary>
        /// A selection counts only when it has a non-empty SKU and IsInCart is true; clearing
        /// IsInCart makes this false while leaving Selected in place.
        /// </summary>
        public bool IsSelected
        {
            get { return selected != null && !string.IsNullOrEmpty(selected.SKU) && isInCart; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public void ChangeOnlinedTo(Present newPresent)
        {
            if (Id != newPresent.Id ||
                IsOptional != newPresent.IsOptional ||
                SelectionOptions.Count != newPresent.SelectionOptions.Count)
            {
                // Both promotion arguments are null, since a present holds no reference to its
                // promotion.
                throw new CannotChangePromotionException("Can not change present defination(id, is optional, numbers of selection options).",
                                                         null, null);
            }
            // Declared outside the try so that the catch can report which option index failed; a
            // failure on the second option reports 1.
            int presentNumber = 0;
            try
            {
                for (presentNumber = 0; presentNumber < SelectionOptions.Count; presentNumber++)
                {
                    PresentCriteria oldPresentCriteria = SelectionOptions[presentNumber];
                    PresentCriteria newPresentCriteria = newPresent.SelectionOptions[presentNumber];
                    oldPresentCriteria.ChangeOnlinedTo(newPresentCriteria);
                }
            }
            catch (DomainException e)
            {
                throw new CannotChangePromotionException(
                    string.Format("Can not change present[{0}] defination: {1}", presentNumber, e.Message),
                                                         null, null);
            }
        }
    }
}
