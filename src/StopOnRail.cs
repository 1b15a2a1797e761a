/*
 * Lets the tram vehicle type use one particular default stop, and adjusts lane flags for stops
 * whose vehicle types stop beside the track. PatchTramStopBundle finds the "tram" type in the
 * default vehicle type store and appends it to the types of the "metro-stop-03" placeable.
 * FixGetLaneFlags removes the Trains bit from a stop's disable mask.
 */
using UnityEngine;
using System.Reflection.Emit;

namespace PatchPlus{
    public class StopOnRail{
        /// <summary>
        /// Clears RoadLane.Trains from the mask when any of the stop's vehicle types has
        /// m_stopTrackSide; all other bits pass through unchanged.
        /// </summary>
        public static int FixGetLaneFlags(StopData that, int disablemask){
            foreach (VehicleTypeObject vt in that.m_prefabObject.m_types){
                if (vt.m_stopTrackSide)
                    disablemask &= ~RoadLane.Trains;
            }
            return disablemask;
        }
        public static bool PatchTramStopBundle(DataStoreManager ds){
            CODebug.Log(LogLevel.Log, "Trying to apply stoponrail bundle patches");
            VehicleTypeObject tram = null;
            for (int i = 0; i < ds.m_vehicleTypeDataStores.Length; i++) {
                VehicleTypeDataStore vt = ds.m_vehicleTypeDataStores[i];
                if (vt.m_dataStoreName == "Default vehicle types") {
                    for (int j = 0; j < vt.m_vehicleTypeInfo.Length; j++) {
                        VehicleTypeDataStore.VehicleTypeInfo type = vt.m_vehicleTypeInfo[j];
                        if (type.m_typeObject.m_id == "tram") {
                            tram = type.m_typeObject;
                        }
                    }
                }
            }
            // Without a tram type there is nothing to add, so the stop is left untouched and false
            // is returned.
            if(tram == null)
                return false;           

            for (int i = 0; i < ds.m_placeableDataStores.Length; i++) {
                 PlaceableDataStore pds = ds.m_placeableDataStores[i];
                 CODebug.Log(LogLevel.Log, pds.m_dataStoreName);
                 if (pds.m_dataStoreName == "Default stops") {
                     for (int j = 0; j < pds.m_placeableInfo.Length; j++) {
                         PlaceableDataStore.PlaceableInfo pi = pds.m_placeableInfo[j];
                         if (pi.m_gameObject.m_id == "metro-stop-03") {
                             StopObject stop = (StopObject)pi.m_gameObject; 
                             // The length check stops a second run from appending tram again once
                             // the stop has two types.
                             if(stop.m_types.Length < 2)
                                 BundlePatches.DSAddItem(ref stop.m_types, tram);
                         }
                     }
                 }
             }
            return true;
        }


    }
}
