/*
 * Adds reversed versions of the vehicle shop's six sort options to its dropdown and applies them
 * when picked. Refresh appends the extra entries after the original ones and restores the last
 * choice from the static lastSortOrder. OnSortChange records each choice; for the added entries,
 * it refreshes the list with the matching comparer wrapped in ReverseSortOrder.
 */
using UnityEngine;
using System.Collections;
using System;

namespace PatchPlus{
    public class VehicleShopSortOrder
    {
        /// <summary>
        /// Static, so the choice outlives each dialog instance and Refresh can restore it.
        /// </summary>
        public static int lastSortOrder;
        public static void Refresh(VehicleShopDialog that)
        {
            int len = that.m_sortDropdown.m_options.Length;

            string[] options = new string[len * 2];
            
            that.m_sortDropdown.m_options.CopyTo(options, 0);
            
            // The extra entries go to indexes len to len+5, each one an original localized label
            // with a "-!- " prefix.
            for (int i = 0; i < 6; i++)            {
                options[len + i] = "-!- " + Locale.Get("VEHICLESHOP_SORT_OPTION_" + i);
            }
            that.m_sortDropdown.m_options = options;
            that.m_sortDropdown.SetValue(lastSortOrder);
        }
        public static void OnSortChange(VehicleShopDialog that)
        {
            lastSortOrder = that.m_sortDropdown.m_selected;
            // Indexes above 5 are treated as the added entries; selected minus 6 picks the
            // comparer, e.g. 8 gives 2 and a reversed QualitySort.
            if (that.m_sortDropdown.m_selected > 5)
            {
                IComparer sortOrder = null;
                switch (that.m_sortDropdown.m_selected - 6)
                {
                case 0:
                    sortOrder = new VehicleShopDialog.CapacitySort();   
                    break;
                case 1:
                    sortOrder = new VehicleShopDialog.PriceSort();      
                    break;
                case 2:
                    sortOrder = new VehicleShopDialog.QualitySort();    
                    break;
                case 3:
                    sortOrder = new VehicleShopDialog.AccelerationSort();       
                    break;
                case 4:
                    sortOrder = new VehicleShopDialog.EnergySort();         
                    break;
                case 5:
                    sortOrder = new VehicleShopDialog.MaintenanceSort();        
                    break;
                }
                
                if( sortOrder != null )
                    that.RefreshVehicles(new ReverseSortOrder(sortOrder));
            }
        }
        
        public class ReverseSortOrder : IComparer
        {
            private IComparer _wrappedComparer;

            public ReverseSortOrder(IComparer wrappedComparer)
            {
                _wrappedComparer = wrappedComparer;
            }

            /// <summary>
            /// Swapping the arguments inverts every comparison, so the wrapped order runs
            /// backwards.
            /// </summary>
            int IComparer.Compare(object x, object y)
            {
                return _wrappedComparer.Compare(y, x);
            }
        }
    }
}
