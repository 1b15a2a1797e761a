// The example does the game's part: it sets up the game's data as the patched game holds it after
// loading, calls the mod's hooks where the game would, and hands typed chat lines to the console.
using System;
using System.Linq;
using PatchPlus;
using UnityEngine;

class Program{
    static void Main(){
        // The six sort names are stored under VEHICLESHOP_SORT_OPTION_0 to _5, the same keys the
        // tests fill before VehicleShopSortOrder runs. The same array later becomes the shop
        // dropdown's own options.
        string[] sorts = { "Capacity", "Price", "Quality", "Acceleration", "Energy", "Maintenance" };
        for (int i = 0; i < sorts.Length; i++)
            Singleton<Locale>.instance.m_currentLocaleDictionary["VEHICLESHOP_SORT_OPTION_" + i] = sorts[i];

        var ds = SingletonGameObject<DataStoreManager>.instance;
        // The first atlas needs a sprite material because the build-in-game atlas takes its shader
        // from this one, and HookTests checks that both share it.
        var atlas = new GameObject("Default atlas", typeof(UIAtlas)).GetComponent<UIAtlas>();
        atlas.spriteMaterial = new Material(new Shader());
        atlas.spriteList.Add(new UIAtlas.Sprite { name = "tools-roads" });
        ds.m_atlasDataStores = new[] { new AtlasDataStore { m_dataStoreName = "Default atlases",
            m_atlasInfo = new[] { new AtlasDataStore.AtlasInfo { m_atlas = atlas } } } };
        // The refresh puts the new pedestrian streets into the first store and the new roads into
        // the second, and the print loop and the preview loop below read them.
        ds.m_menuDataStores = new[] { new MenuDataStore { m_dataStoreName = "Pedestrian Street Menu" },
            new MenuDataStore { m_dataStoreName = "Basic Road Menu" } };
        // The tram type must be present for the patch to add it to metro stops. Its
        // m_stopTrackSide flag is what later makes FixGetLaneFlags clear the train bit.
        ds.m_vehicleTypeDataStores = new[] { new VehicleTypeDataStore { m_dataStoreName = "Default vehicle types",
            m_vehicleTypeInfo = new[] {
                new VehicleTypeDataStore.VehicleTypeInfo { m_typeObject = new VehicleTypeObject { m_id = "tram", m_stopTrackSide = true } },
                new VehicleTypeDataStore.VehicleTypeInfo { m_typeObject = new VehicleTypeObject { m_id = "bus" } } } } };
        var metroStop = new StopObject { m_id = "metro-stop-03", m_types = new[] { new VehicleTypeObject { m_id = "metro" } } };
        // From these buildings the build-in-game menu takes office and shop, with shop under its
        // Commercial area, and the props menu takes bench and oak; depot and pillar stay out.
        ds.m_placeableDataStores = new[] { Store("Default stops", metroStop),
            Store("Default buildings", new BuildingObject { m_id = "office" }, new DepotObject { m_id = "bus-depot" },
                new BuildingObject { m_id = "shop", m_areaType = CityData.AreaType.Commercial },
                new PropObject { m_id = "bench" }, new PillarObject { m_id = "pillar" }, new TreeObject { m_id = "oak" }) };
        // Both objects are tagged as the tests tag them, which gives the chat commands a game
        // state and a camera to change.
        var gameObject = new GameObject("GameState", typeof(GameState));
        gameObject.tag = "GameState";
        var gameState = gameObject.GetComponent<GameState>();
        new GameObject("Main Camera", typeof(CameraController)).tag = "MainCamera";
        LayerMask.layerNames[0] = "Default";
        LayerMask.layerNames[8] = "Terrain";
        LayerMask.layerNames[9] = "Vehicles";

        // The refresh must run before RefreshAtlases, because the atlas the patch adds is found
        // through m_atlases only after they are rebuilt.
        BundlePatches.InternalRefreshSearchData(ds);
        ds.RefreshAtlases();
        foreach (var menu in ds.m_menuDataStores) {
            Console.WriteLine(menu.m_dataStoreName + ":");
            foreach (var item in menu.m_menuItemInfo)
                Console.WriteLine("  " + item.m_name + " " + item.m_subMenu1 + "/" + item.m_subMenu2 + " " + item.m_object + " " + item.m_options);
        }
        Console.WriteLine("metro-stop-03 types: " + string.Join(", ", metroStop.m_types.Select(t => t.m_id)));

        // First throws if the setting is on but no BuildInGameMenu store exists, so this step
        // relies on the refresh above having created it.
        if (PatchPlusSettings.PPSettings.buildingame) {
            var tool = new PlacementTool();
            BuildInGame.SetPlacementToolOptionsPre(tool, ds.m_menuDataStores.First(m => m.m_dataStoreName == "BuildInGameMenu").m_menuItemInfo[0]);
            Console.WriteLine("PP_forceRandomColors: " + tool.PP_forceRandomColors);
        }
        foreach (var item in ds.m_menuDataStores[0].m_menuItemInfo) {
            // A fresh road is made on each pass because PreviewGenerate changes the lane counts in
            // place: a lanes=0 item gives 0/0, while lanes=2 keeps 2/2.
            var road = new RoadType { m_laneCountA = 2, m_laneCountB = 2 };
            NewRoadTypes.PreviewGenerate(item.m_options, road);
            Console.WriteLine("Preview " + item.m_options + ": lanes " + road.m_laneCountA + "/" + road.m_laneCountB);
        }
        // Cars 1 plus Trains 2 gives 3, and the refreshed metro stop now holds the track-side tram
        // type, so the train bit is cleared and 1 is printed.
        int mask = RoadLane.Cars | RoadLane.Trains;
        Console.WriteLine("Lane disable mask " + mask + " -> " + StopOnRail.FixGetLaneFlags(new StopData { m_prefabObject = metroStop }, mask));
        var line = new LineData { m_name = "#Line _", m_number = 4 };
        Console.WriteLine("Line name: " + LineName.GetLineName(line) + ", HUD: " + LineName.GetLineNumberHud(line));

        var shop = new VehicleShopDialog();
        shop.m_sortDropdown.m_options = sorts;
        shop.m_vehicles.Add(new VehicleShopDialog.ShopVehicle { m_name = "Bus A", m_capacity = 60, m_price = 200, m_quality = 3 });
        shop.m_vehicles.Add(new VehicleShopDialog.ShopVehicle { m_name = "Bus B", m_capacity = 80, m_price = 300, m_quality = 5 });
        shop.m_vehicles.Add(new VehicleShopDialog.ShopVehicle { m_name = "Bus C", m_capacity = 40, m_price = 100, m_quality = 4 });
        // Refresh doubles the options to twelve, with entries 6 to 11 as reversed copies. Choosing
        // 8 picks reversed Quality (8 - 6 = 2), so the order becomes Bus B (5), Bus C (4), Bus A
        // (3).
        VehicleShopSortOrder.Refresh(shop);
        Console.WriteLine("Sort options: " + string.Join(", ", shop.m_sortDropdown.m_options));
        shop.m_sortDropdown.SetValue(8);
        VehicleShopSortOrder.OnSortChange(shop);
        Console.WriteLine("By " + shop.m_sortDropdown.m_options[8] + ": " + string.Join(", ", shop.m_vehicles.Select(v => v.m_name)));

        var chat = new MessagePanel();
        int shown = 0;
        string input;
        while ((input = Console.ReadLine()) != null) {
            try {
                // A line that is not a command returns false and is echoed as chat. A bad argument
                // such as "#citygrowth x" throws and is printed without ending the loop.
                if (!PPConsole.CheckCommand(chat, input))
                    Console.WriteLine("chat: " + input);
            } catch (Exception e) {
                Console.WriteLine("error: " + e.Message);
            }
            // Queued actions run after each line, so "#speed 3" reports the old speed and a
            // following "#speed" shows 3.
            gameState.m_actionManager.RunActions(gameState);
            // The message list is never cleared here, so shown counts the lines already printed
            // and only new ones go out.
            for (; shown < chat.m_messageBar.m_messages.Count; shown++)
                Console.WriteLine("> " + chat.m_messageBar.m_messages[shown]);
        }
    }

    static PlaceableDataStore Store(string name, params PlaceableObject[] objects){
        return new PlaceableDataStore { m_dataStoreName = name,
            m_placeableInfo = objects.Select(o => new PlaceableDataStore.PlaceableInfo { m_gameObject = o }).ToArray() };
    }
}
