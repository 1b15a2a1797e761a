/*
 * Builds two extra tool menus: one lists placeable buildings and one lists trees and props. It
 * also adds the atlas sprites and hint strings for their tabs. CreateMenu runs the steps in order:
 * hint strings first, then a new icon atlas appended to the default atlas store, then both menu
 * stores filled from every placeable data store. Each menu item carries the "randomcolors" option,
 * which SetPlacementToolOptionsPre turns into the placement tool's forced random colours flag.
 * Repeat calls add the strings and atlas only once and rebuild the menu contents instead of
 * appending to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PatchPlus{
    public class BuildInGame{
        public static void SetPlacementToolOptions(PlacementTool tool, MenuDataStore.MenuItemInfo item) {
        }
        /// <summary>
        /// Resets the flag first so a previous item's option cannot carry over, then sets it only
        /// if the comma-separated options contain the exact token "randomcolors"; other tokens and
        /// a null option string leave it false.
        /// </summary>
        public static void SetPlacementToolOptionsPre(PlacementTool tool, MenuDataStore.MenuItemInfo item) {
            tool.PP_forceRandomColors = false;
            if(item.m_options == null)
                return;
            foreach (var o in item.m_options.Split(',')) {
                switch (o) {
                    case "randomcolors":
                        tool.PP_forceRandomColors = true;
                        break;
                }
            }
        }

        public static void CreateMenu(DataStoreManager ds)
        {
            EnsureStrings();
            EnsureAtlas (ds);
            PopulateMenus(ds);
        }

        public static void EnsureStrings(){
            Locale locale = Singleton<Locale>.instance;
            // Only the first key is checked because both keys are added together, so its presence
            // stands for both; the guard keeps Dictionary.Add from throwing on a duplicate key
            // when this runs again.
            if(locale.m_currentLocaleDictionary.ContainsKey("GUI_HINT_tools-buildingame"))
                return;

            locale.m_currentLocaleDictionary.Add("GUI_HINT_tools-buildingame", "Buildings");
            locale.m_currentLocaleDictionary.Add("GUI_HINT_tools-BuildProps", "Build Props");
        }

        /// <summary>
        /// Makes a square sprite of size pixels with its corner at (x, y); inner is set equal to
        /// outer, so the sprite has no separate border area.
        /// </summary>
        public static UIAtlas.Sprite CreateUIAtlasIcon(string name, int x, int y, int size) {
            UIAtlas.Sprite sprite = new UIAtlas.Sprite();
            sprite.name = name;
            sprite.outer.Set(x, y, size, size);
            sprite.inner = sprite.outer;
            return sprite;
        }

        public static bool EnsureAtlas(DataStoreManager ds){
            for (int i = 0; i < ds.m_atlasDataStores.Length; i++) {
                AtlasDataStore ads = ds.m_atlasDataStores[i];
                if (ads.m_dataStoreName == "Default atlases") {
                    // Acts only while the default store holds exactly one atlas; once the new
                    // atlas is appended the length becomes 2, so later calls add nothing.
                    if(ads.m_atlasInfo.Length == 1){
                        AtlasDataStore.AtlasInfo newAtlas = new AtlasDataStore.AtlasInfo();
                        
                        var go = new GameObject("PPUIAtlas", typeof(UIAtlas));
                        go.hideFlags = HideFlags.DontSave;
                        newAtlas.m_atlas = go.GetComponent<UIAtlas>();
                        newAtlas.m_atlas.coordinates = UIAtlas.Coordinates.TopLeft;
                        
                        if (newAtlas.m_atlas == null) {
                            CODebug.Log(LogLevel.Log, "Added new UIAtlas failed");
                        }
                        // The new material borrows the shader of the store's first atlas; only the
                        // texture differs.
                        Shader textureShader = ads.m_atlasInfo[0].m_atlas.spriteMaterial.shader;
                        var textureMaterial = new Material(textureShader);
                        textureMaterial.mainTexture = LoadTextureFromResource("PPIcons.png");
                        newAtlas.m_atlas.spriteMaterial = textureMaterial;
                        newAtlas.m_atlas.pixelPerfect = true;
                        List<UIAtlas.Sprite> atlasSprites = newAtlas.m_atlas.spriteList = new List<UIAtlas.Sprite>();
                        // Two 40-pixel icons sit side by side in the top row, covering x 0 to 39
                        // and x 40 to 79; their names match the suffixes of the GUI_HINT keys
                        // added by EnsureStrings.
                        atlasSprites.Add(CreateUIAtlasIcon("tools-buildingame", 0, 0, 40));
                        atlasSprites.Add(CreateUIAtlasIcon("tools-BuildProps", 40, 0, 40));

                        BundlePatches.DSAddItem(ref ads.m_atlasInfo, newAtlas);
                    }
                }
            }
            return true;
        }


        public static Texture2D LoadTextureFromResource(string id){
            // The 16x16 size is only a starting value, because LoadImage resizes the texture to
            // the decoded image.
            Texture2D bt = new Texture2D(16, 16, TextureFormat.ARGB32, false);
            var assembly = Assembly.GetExecutingAssembly();
            using (Stream myStream = assembly.GetManifestResourceStream(id)){
                byte[] bytes = new byte[myStream.Length];
                myStream.Read(bytes, 0, (int)myStream.Length);
                bt.LoadImage(bytes);
            }
            return bt;
        }
        public static Texture2D LoadTextureFromFile(string filePath){
            Texture2D bt = new Texture2D(16, 16);
            var fileData = File.ReadAllBytes(filePath);
            bt.LoadImage(fileData);
            return bt;
        }

        /// <summary>
        /// Looks up a menu store by exact name; if none matches, it creates one and appends it to
        /// ds.m_menuDataStores, so repeated calls with the same name return the same store.
        /// </summary>
        public static MenuDataStore GetOrCreateMenuDataStore(DataStoreManager ds, string menuName){
            for(int j = 0; j < ds.m_menuDataStores.Length; j++){
                MenuDataStore mds = ds.m_menuDataStores[j];
                if(mds.m_dataStoreName == menuName){
                    CODebug.Log(LogLevel.Log, "Reusing " + menuName + " Menu");
                    return mds;
                }
            }
            CODebug.Log(LogLevel.Log, "Adding " + menuName + " Menu" );
            MenuDataStore menu = ScriptableObject.CreateInstance<MenuDataStore>();
            menu.m_dataStoreName = menuName;
            BundlePatches.DSAddItem(ref ds.m_menuDataStores, menu);
            return menu;
        }

        public static bool PopulateMenus(DataStoreManager ds){
            var menu = GetOrCreateMenuDataStore(ds, "BuildInGameMenu");
            var menuprops = GetOrCreateMenuDataStore(ds, "BuildPropsMenu");

            var prefabs = new List<MenuDataStore.MenuItemInfo>();
            var props = new List<MenuDataStore.MenuItemInfo>();

            for (int i = 0; i < ds.m_placeableDataStores.Length; i++) {
                var pds = ds.m_placeableDataStores[i];
                // The store name becomes the second submenu: spaces turn into hyphens and
                // "default-" is dropped, e.g. "Default buildings" becomes "Default-buildings" and
                // then "buildings"; Replace removes that text anywhere in the name, not just at
                // the start.
                string dsn = pds.m_dataStoreName.Replace(" ", "-");
                dsn = dsn.Replace("default-", "").Replace("Default-", "");
                if (pds.m_dataStoreName == "X13 structures" || pds.m_dataStoreName == "Default stops")
                    continue;
                for (int j = 0, count= pds.m_placeableInfo.Length; j < count; j++) {
                    PlaceableDataStore.PlaceableInfo pi = pds.m_placeableInfo[j];
                    // Depots match this first branch and are dropped here, so they never fall
                    // through to the prop branches.
                    if (pi.m_gameObject is BuildingObject) {
                        if(!(pi.m_gameObject is DepotObject)) //You can't place a depot directly, so there is no need in displaying them.
                            prefabs.Add(CreateMenuItem(pi.m_gameObject, "buildingame", dsn, prefabs.Count));
                    }else if(pi.m_gameObject is TreeObject) {
                        props.Add(CreateMenuItem(pi.m_gameObject, "BuildProps", dsn, props.Count));
                    }else if(pi.m_gameObject is PropObject && !(pi.m_gameObject is PillarObject) && pds.m_dataStoreName != "X01 stops") {
                        props.Add(CreateMenuItem(pi.m_gameObject, "BuildProps", dsn, props.Count));
                    }
                }
            }
            // Assigning fresh arrays replaces any earlier contents, so running this again rebuilds
            // both menus instead of adding duplicates.
            menu.m_menuItemInfo = prefabs.ToArray();
            menuprops.m_menuItemInfo = props.ToArray();
            return true;
        }
        private static MenuDataStore.MenuItemInfo CreateMenuItem(PlaceableObject pobj, string submenu1, string dsname, int id){
            var PlayerItem = new MenuDataStore.MenuItemInfo();
            PlayerItem.m_menu = "tools";
            PlayerItem.m_subMenu1 = submenu1;
            PlayerItem.m_subMenu2 = dsname;
            // Buildings with an area type are grouped under that enum value's name instead of
            // their store name.
            if(pobj is BuildingObject && (pobj as BuildingObject).m_areaType != CityData.AreaType.None){
                PlayerItem.m_subMenu2 = (pobj as BuildingObject).m_areaType.ToString();
            }
            // The id is the item's position in its own list, so id 3 with object id "house-01"
            // gives "BINGAME3house-01"; m_object holds the object's id.
            PlayerItem.m_name = "BINGAME" + id + pobj.m_id;
            PlayerItem.m_action = "OnPlacementTool";
            PlayerItem.m_object = pobj.m_id;
            PlayerItem.m_options = "randomcolors";
            PlayerItem.m_tutorialState = 0;
            PlayerItem.m_gameObject = null;
            PlayerItem.m_texture = null;
            PlayerItem.m_storeItem = pobj.m_storeItem;
            PlayerItem.m_dlcApp = pobj.m_dlcApp;
            
            return PlayerItem;
        }
    }
}
