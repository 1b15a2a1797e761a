/*
 * Sets up fresh game data for each test and gives helpers to build stores and read results. Load
 * replaces the Locale and DataStoreManager singletons, so nothing a hook added in an earlier test
 * carries over. It then fills in one atlas, the two road menus, a bus type and a track-side tram
 * type, and the default stop store ahead of any stores passed in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The hooks keep static state (settings, console panel, last sort order), so tests run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PatchPlus.Tests{
    /// <summary>
    /// Sets up the game's data on the stand-in as the patched game holds it after loading.
    /// </summary>
    static class Game{
        public static DataStoreManager Load(params PlaceableDataStore[] stores){
            Singleton<Locale>.instance = new Locale();
            // The manager also goes into the singleton, which GetAtlasInfo reads instead of a
            // store passed in.
            var ds = SingletonGameObject<DataStoreManager>.instance = new DataStoreManager();
            var atlas = new GameObject("atlas", typeof(UIAtlas)).GetComponent<UIAtlas>();
            // The build-in-game atlas takes its shader from this material, so the material must be
            // set.
            atlas.spriteMaterial = new Material(new Shader());
            ds.m_atlasDataStores = new[] { new AtlasDataStore { m_dataStoreName = "Default atlases",
                m_atlasInfo = new[] { new AtlasDataStore.AtlasInfo { m_atlas = atlas } } } };
            ds.m_menuDataStores = new[] { new MenuDataStore { m_dataStoreName = "Pedestrian Street Menu" },
                new MenuDataStore { m_dataStoreName = "Basic Road Menu" } };
            ds.m_vehicleTypeDataStores = new[] { new VehicleTypeDataStore { m_dataStoreName = "Default vehicle types",
                m_vehicleTypeInfo = new[] { Type("bus", false), Type("tram", true) } } };
            var stop = new StopObject { m_id = "metro-stop-03", m_types = new[] { new VehicleTypeObject { m_id = "metro" } } };
            // The default stop store always comes first because MetroStopTypes reads store 0, item
            // 0.
            ds.m_placeableDataStores = new[] { Store("Default stops", stop) }.Concat(stores).ToArray();
            return ds;
        }

        public static VehicleTypeDataStore.VehicleTypeInfo Type(string id, bool trackSide){
            return new VehicleTypeDataStore.VehicleTypeInfo { m_typeObject = new VehicleTypeObject { m_id = id, m_stopTrackSide = trackSide } };
        }

        public static PlaceableDataStore Store(string name, params PlaceableObject[] objects){
            return new PlaceableDataStore { m_dataStoreName = name,
                m_placeableInfo = objects.Select(o => new PlaceableDataStore.PlaceableInfo { m_gameObject = o }).ToArray() };
        }

        public static MenuDataStore.MenuItemInfo[] Items(DataStoreManager ds, string menu){
            // Single throws when the menu is missing or appears twice, so each lookup also catches
            // duplicate menus.
            return ds.m_menuDataStores.Single(m => m.m_dataStoreName == menu).m_menuItemInfo;
        }

        public static string[] MetroStopTypes(DataStoreManager ds){
            return ((StopObject)ds.m_placeableDataStores[0].m_placeableInfo[0].m_gameObject).m_types.Select(t => t.m_id).ToArray();
        }
    }
}
