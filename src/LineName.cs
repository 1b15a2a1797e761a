using System;

using UnityEngine;

namespace PatchPlus{
    public class LineName : LineData{
        
        
        /// <summary>
        /// Only names that start with '#' get custom formatting; every '_' is replaced with the
        /// line number, e.g. "#Line _" with number 4 gives "Line 4". Otherwise returns null.
        /// </summary>
        public static string GetLineName(LineData ld){
            if(!ld.m_name.StartsWith('#'))
                return null;
            var name = ld.m_name.Substring(1);
            return name.Replace("_", ld.m_number.ToString());
        }
        /// <summary>
        /// Same formatting as GetLineName, used for the HUD number.
        /// </summary>
        public static string GetLineNumberHud(LineData ld){
            if(!ld.m_name.StartsWith('#'))
                return null;
            var name = ld.m_name.Substring(1);
            return name.Replace("_", ld.m_number.ToString());
        }
    }
}
