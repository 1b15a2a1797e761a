/*
 * Checks what BundlePatches.InternalRefreshSearchData, the road preview hook and the stop hooks do
 * to fresh Game.Load data. Several tests refresh twice to show that a second run adds no duplicate
 * menu items or stop types. The last test swaps the static PPSettings for one with every patch off
 * and restores the shipped settings in finally, so later tests are unaffected.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace PatchPlus.Tests{
    public class RefreshTests{
        [Fact]
        public void NewRoadsAreAddedToTheirMenusOnce(){
            var ds = Game.Load();
            BundlePatches.InternalRefreshSearchData(ds);
            BundlePatches.InternalRefreshSearchData(ds);

            var streets = Game.Items(ds, "Pedestrian Street Menu");
            // Names and options pair up in order, for example pedestrian-street-velvavan02s with
            // lanes=2,shoulder.
            Assert.Equal(new[] { "pedestrian-street-velvavan00", "pedestrian-street-velvavan00s", "pedestrian-street-velvavan02", "pedestrian-street-velvavan02s" },
                streets.Select(i => i.m_name));
            Assert.Equal(new[] { "lanes=0", "lanes=0,shoulder", "lanes=2", "lanes=2,shoulder" }, streets.Select(i => i.m_options));
            Assert.All(streets, i => Assert.Equal("tools roads pedestrian-street pedestrian-street OnRoadTool",
                string.Join(" ", i.m_menu, i.m_subMenu1, i.m_subMenu2, i.m_object, i.m_action)));
            var roads = Game.Items(ds, "Basic Road Menu");
            // The two roads get two and three lanes, both with parking and a bus lane.
            Assert.Equal(new[] { "road-velvavan2bp", "road-velvavan3bp" }, roads.Select(i => i.m_name));
            Assert.Equal(new[] { "lanes=2,parking,buslane", "lanes=3,parking,buslane" }, roads.Select(i => i.m_options));
            Assert.All(roads, i => Assert.Equal("tools roads road road OnRoadTool",
                string.Join(" ", i.m_menu, i.m_subMenu1, i.m_subMenu2, i.m_object, i.m_action)));
        }

        [Fact]
        public void PreviewZeroesLanesOnlyForLanes0(){
            var type = new RoadType { m_laneCountA = 2, m_laneCountB = 2 };
            // Only a lane count of 0 resets both sides: lanes=2 leaves the existing 2/2 alone, and
            // the shoulder option does not stop the reset.
            NewRoadTypes.PreviewGenerate("lanes=2", type);
            Assert.Equal((2, 2), (type.m_laneCountA, type.m_laneCountB));
            NewRoadTypes.PreviewGenerate("lanes=0,shoulder", type);
            Assert.Equal((0, 0), (type.m_laneCountA, type.m_laneCountB));
        }

        [Fact]
        public void TramIsAddedToMetroStopOnce(){
            var ds = Game.Load();
            BundlePatches.InternalRefreshSearchData(ds);
            BundlePatches.InternalRefreshSearchData(ds);
            Assert.Equal(new[] { "metro", "tram" }, Game.MetroStopTypes(ds));
        }

        [Fact]
        public void WithoutTramTypeNoStopChanges(){
            var ds = Game.Load();
            // With only a track-side bus, the patch reports false and leaves the stop alone, so
            // the tram type itself is needed and the flag alone is not enough.
            ds.m_vehicleTypeDataStores[0].m_vehicleTypeInfo = new[] { Game.Type("bus", true) };
            Assert.False(StopOnRail.PatchTramStopBundle(ds));
            Assert.Equal(new[] { "metro" }, Game.MetroStopTypes(ds));
        }

        [Fact]
        public void LaneFlagsKeepTrainsOnlyForTrackSideStops(){
            // A default type has m_stopTrackSide false, which keeps mask 3. Once the flag is true
            // the train bit goes, and 3 becomes 1.
            var stop = new StopData { m_prefabObject = new StopObject { m_types = new[] { new VehicleTypeObject() } } };
            int mask = RoadLane.Cars | RoadLane.Trains;
            Assert.Equal(mask, StopOnRail.FixGetLaneFlags(stop, mask));
            stop.m_prefabObject.m_types[0].m_stopTrackSide = true;
            Assert.Equal(RoadLane.Cars, StopOnRail.FixGetLaneFlags(stop, mask));
        }

        [Fact]
        public void ShippedSettingsTurnEveryPatchOn(){
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "PatchPlusSettings.xml")));
            var settings = PatchPlusSettings.Load();
            Assert.True(settings.addnewroads && settings.stoponrail && settings.buildingame);
        }

        [Fact]
        public void PatchesTurnedOffChangeNothing(){
            var shipped = PatchPlusSettings.PPSettings;
            PatchPlusSettings.PPSettings = new PatchPlusSettings { addnewroads = false, stoponrail = false, buildingame = false };
            try {
                var ds = Game.Load();
                BundlePatches.InternalRefreshSearchData(ds);
                // With every patch off, no menu items, menus, atlases or stop types are added.
                Assert.All(ds.m_menuDataStores, m => Assert.Empty(m.m_menuItemInfo));
                Assert.Equal(2, ds.m_menuDataStores.Length);
                Assert.Single(ds.m_atlasDataStores[0].m_atlasInfo);
                Assert.Equal(new[] { "metro" }, Game.MetroStopTypes(ds));
            } finally {
                PatchPlusSettings.PPSettings = shipped;
            }
        }
    }
}
