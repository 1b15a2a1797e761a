// A plain stand-in for the city-transport game that PatchPlus patches, not its code: just the
// members that the mod uses, so the mod builds and runs without the game.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum LogLevel { Log }

public static class CODebug{
    public static void Log(LogLevel level, string message){
        Console.WriteLine("[" + level + "] " + message);
    }
}

public class Singleton<T> where T : new(){
    public static T instance = new T();
}

public class SingletonGameObject<T> where T : new(){
    public static T instance = new T();
}

public class Locale{
    public Dictionary<string, string> m_currentLocaleDictionary = new Dictionary<string, string>();

    public static string Get(string key){
        return Singleton<Locale>.instance.m_currentLocaleDictionary[key];
    }
}

public class DataStore : ScriptableObject{
    public string m_dataStoreName;
}

public class AtlasDataStore : DataStore{
    public class AtlasInfo{
        public UIAtlas m_atlas;
    }
    public AtlasInfo[] m_atlasInfo = new AtlasInfo[0];
}

public class MenuDataStore : DataStore{
    public class MenuItemInfo{
        public string m_menu, m_subMenu1, m_subMenu2, m_name, m_action, m_object, m_options;
        public int m_tutorialState;
        public GameObject m_gameObject;
        public Texture2D m_texture;
        public string m_storeItem;
        public int m_dlcApp;
    }
    public MenuItemInfo[] m_menuItemInfo = new MenuItemInfo[0];
}

public class PlaceableDataStore : DataStore{
    public class PlaceableInfo{
        public PlaceableObject m_gameObject;
    }
    public PlaceableInfo[] m_placeableInfo = new PlaceableInfo[0];
}

public class VehicleTypeDataStore : DataStore{
    public class VehicleTypeInfo{
        public VehicleTypeObject m_typeObject;
    }
    public VehicleTypeInfo[] m_vehicleTypeInfo = new VehicleTypeInfo[0];
}

public class DataStoreManager : MonoBehaviour{
    public AtlasDataStore[] m_atlasDataStores = new AtlasDataStore[0];
    public MenuDataStore[] m_menuDataStores = new MenuDataStore[0];
    public PlaceableDataStore[] m_placeableDataStores = new PlaceableDataStore[0];
    public VehicleTypeDataStore[] m_vehicleTypeDataStores = new VehicleTypeDataStore[0];
    /// <summary>
    /// Sprite name to the atlas holding it; rebuilt by RefreshAtlases.
    /// </summary>
    public Dictionary<string, UIAtlas> m_atlases = new Dictionary<string, UIAtlas>();

    public static UIAtlas GetAtlasInfo(string spriteName){
        UIAtlas atlas;
        SingletonGameObject<DataStoreManager>.instance.m_atlases.TryGetValue(spriteName, out atlas);
        return atlas;
    }

    /// <summary>
    /// The game runs this after its data stores change.
    /// </summary>
    public void RefreshAtlases(){
        m_atlases.Clear();
        foreach (var store in m_atlasDataStores)
            foreach (var info in store.m_atlasInfo)
                foreach (var sprite in info.m_atlas.spriteList)
                    m_atlases[sprite.name] = info.m_atlas;
    }
}

public class UIAtlas : MonoBehaviour{
    public class Sprite{
        public string name;
        public Rect outer, inner;
    }
    public enum Coordinates { TopLeft }

    public Coordinates coordinates;
    public Material spriteMaterial;
    public bool pixelPerfect;
    public List<Sprite> spriteList = new List<Sprite>();
}

public class PlaceableObject{
    public string m_id;
    public string m_storeItem;
    public int m_dlcApp;
}

public class CityData{
    public enum AreaType { None, Residential, Commercial, Industrial }
}

public class BuildingObject : PlaceableObject{
    public CityData.AreaType m_areaType;
}

public class DepotObject : BuildingObject{
}

public class PropObject : PlaceableObject{
}

public class PillarObject : PropObject{
}

public class StopObject : PropObject{
    public VehicleTypeObject[] m_types = new VehicleTypeObject[0];
}

public class TreeObject : PlaceableObject{
}

public class VehicleTypeObject{
    public string m_id;
    public bool m_stopTrackSide;
}

public class StopData{
    public StopObject m_prefabObject;
}

public static class RoadLane{
    public const int Cars = 1, Trains = 2;
}

public class RoadType{
    public int m_laneCountA, m_laneCountB;
}

public class LineData{
    public string m_name;
    public int m_number;
}

public class PlacementTool{
    /// <summary>
    /// The field that the patched game carries for PatchPlus.
    /// </summary>
    public bool PP_forceRandomColors;
}

public class MessageBar{
    public List<string> m_messages = new List<string>();

    public void AddMessage(string message, Texture2D icon, bool important){
        m_messages.Add(message);
    }
}

public class MessagePanel{
    public MessageBar m_messageBar = new MessageBar();
}

public class RulesetManager{
    public string[] m_rulesetNames = new string[0];
}

public abstract class GameAction{
    public abstract void Run(GameState gameState);
}

public class SetSpeedAction : GameAction{
    public int m_speed, m_player;

    public SetSpeedAction(int speed, int player){
        m_speed = speed;
        m_player = player;
    }

    public override void Run(GameState gameState){
        gameState.m_simulationSpeed = m_speed;
    }
}

public class ActionManager{
    private readonly Queue<GameAction> m_actions = new Queue<GameAction>();

    public void AddAction(GameAction action){
        m_actions.Enqueue(action);
    }

    public void RunActions(GameState gameState){
        while (m_actions.Count > 0)
            m_actions.Dequeue().Run(gameState);
    }
}

public class GameState : MonoBehaviour{
    public RulesetManager m_rulesetManager = new RulesetManager();
    public int m_cityGrowth, m_simulationSpeed, m_localPlayer;
    public ActionManager m_actionManager = new ActionManager();
}

public class CameraController : MonoBehaviour{
    public Camera m_camera = new Camera();
}

public class Dropdown{
    public string[] m_options = new string[0];
    public int m_selected;

    public void SetValue(int index){
        m_selected = index;
    }
}

public class VehicleShopDialog{
    public class ShopVehicle{
        public string m_name;
        public float m_capacity, m_price, m_quality, m_acceleration, m_energy, m_maintenance;
    }

    /// <summary>
    /// Ascending by one figure of the vehicles.
    /// </summary>
    public class FigureSort : IComparer{
        private readonly Func<ShopVehicle, float> m_figure;

        protected FigureSort(Func<ShopVehicle, float> figure){
            m_figure = figure;
        }

        public int Compare(object x, object y){
            return m_figure((ShopVehicle)x).CompareTo(m_figure((ShopVehicle)y));
        }
    }
    public class CapacitySort : FigureSort { public CapacitySort() : base(v => v.m_capacity) { } }
    public class PriceSort : FigureSort { public PriceSort() : base(v => v.m_price) { } }
    public class QualitySort : FigureSort { public QualitySort() : base(v => v.m_quality) { } }
    public class AccelerationSort : FigureSort { public AccelerationSort() : base(v => v.m_acceleration) { } }
    public class EnergySort : FigureSort { public EnergySort() : base(v => v.m_energy) { } }
    public class MaintenanceSort : FigureSort { public MaintenanceSort() : base(v => v.m_maintenance) { } }

    public Dropdown m_sortDropdown = new Dropdown();
    public List<ShopVehicle> m_vehicles = new List<ShopVehicle>();

    public void RefreshVehicles(IComparer comparer){
        m_vehicles.Sort(comparer.Compare);
    }
}
