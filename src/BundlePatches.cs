/*
 * Adds extra entries to the game's data stores during a search-data refresh, driven by three
 * PatchPlusSettings flags. InternalRefreshSearchData appends road and pedestrian-street items to
 * two named menus, then hands the tram-stop change to StopOnRail and the build menus to
 * BuildInGame. Every array growth goes through DSAddItem. Each menu patch first looks for the
 * first item name it would insert, so a repeated refresh does not add its items twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PatchPlus{
    public class BundlePatches{
        /// <summary>
        /// Grows an array by one: it copies into a new array of Length + 1, puts the item at the
        /// old Length and replaces the caller's reference, e.g. length 3 becomes 4 with the item at
        /// index 3. Anyone still holding the old array does not see the item.
        /// </summary>
        public static void DSAddItem<T>(ref T[] dss, T ds){
            T[] newdss = new T[dss.Length + 1];
            dss.CopyTo(newdss, 0);
            newdss[dss.Length] = ds;
            dss = newdss;
        }
        public static void InternalRefreshSearchData(DataStoreManager ds){
            CODebug.Log(LogLevel.Log, "Inject Bundle Patches");

            if (PatchPlusSettings.PPSettings.addnewroads) {
                CODebug.Log(LogLevel.Log, "Trying to apply newroads bundle patches");
                for (int idx = 0; idx < ds.m_menuDataStores.Length; idx++) {
                    MenuDataStore m_mds = ds.m_menuDataStores[idx];
                    switch (m_mds.m_dataStoreName) {
                        case "Pedestrian Street Menu":
                            // Here continue moves on to the next menu store; the checked name is
                            // the first one InsertPedestrianRoads adds, so the two must stay in
                            // step, as must the road check below and InsertRoads.
                            if (IsMenuPatched(m_mds, "pedestrian-street-velvavan00"))
                                continue;
                            InsertPedestrianRoads(m_mds);
                            break;
                        case "Basic Road Menu":
                            if (IsMenuPatched(m_mds, "road-velvavan2bp"))
                                continue;
                            InsertRoads(m_mds);
                            break;
                    }
                }
            }
            if(PatchPlusSettings.PPSettings.stoponrail){
                StopOnRail.PatchTramStopBundle(ds);
            }
            if (PatchPlusSettings.PPSettings.buildingame) {
                BuildInGame.CreateMenu(ds);
            }
        }
        /// <summary>
        /// Scans the menu's items in order for an exact m_name match and stops at the first hit.
        /// </summary>
        public static bool IsMenuPatched(MenuDataStore m_mds, string name){
            for (int i = 0; i < m_mds.m_menuItemInfo.Length; i++) {
                    MenuDataStore.MenuItemInfo item = m_mds.m_menuItemInfo[i];
                    if (item.m_name == name) {
                        CODebug.Log(LogLevel.Log, "Found " + name + ", already patched");
                        return true;
                    }
                }
            return false;
        }
        /// <summary>
        /// Builds a roads-tab item with the given submenu, object and options and appends it to the
        /// menu in place; the other two overloads set submenu and object to the same value.
        /// </summary>
        public static MenuDataStore.MenuItemInfo InsertRoad_Menu(MenuDataStore m_mds, string submenu2, string m_object, string name, string options) {
            MenuDataStore.MenuItemInfo newitem = new MenuDataStore.MenuItemInfo();
            newitem.m_menu = "tools";
            newitem.m_subMenu1 = "roads";
            newitem.m_subMenu2 = submenu2;
            newitem.m_name = name;
            newitem.m_action = "OnRoadTool";
            newitem.m_object = m_object;
            newitem.m_options = options;
            newitem.m_tutorialState = 0;
            newitem.m_gameObject = null;
            newitem.m_texture = null;
            newitem.m_storeItem = null;
            newitem.m_dlcApp = 0;

            DSAddItem(ref m_mds.m_menuItemInfo, newitem);
            return newitem;
        }

        public static MenuDataStore.MenuItemInfo InsertPedestrian_Menu(MenuDataStore m_mds, string name, string options) {
            return InsertRoad_Menu(m_mds, "pedestrian-street", "pedestrian-street", name, options);
        }
        public static MenuDataStore.MenuItemInfo InsertRoad_Menu(MenuDataStore m_mds, string name, string options) {
            return InsertRoad_Menu(m_mds, "road", "road", name, options);
        }

        public static void InsertPedestrianRoads(MenuDataStore m_mds){
            InsertPedestrian_Menu(m_mds, "pedestrian-street-velvavan00", "lanes=0");
            InsertPedestrian_Menu(m_mds, "pedestrian-street-velvavan00s", "lanes=0,shoulder");
            InsertPedestrian_Menu(m_mds, "pedestrian-street-velvavan02", "lanes=2");
            InsertPedestrian_Menu(m_mds, "pedestrian-street-velvavan02s", "lanes=2,shoulder");
        }
        public static void InsertRoads(MenuDataStore m_mds){
            InsertRoad_Menu(m_mds, "road-velvavan2bp", "lanes=2,parking,buslane");
            InsertRoad_Menu(m_mds, "road-velvavan3bp", "lanes=3,parking,buslane");
        }
    }
}
