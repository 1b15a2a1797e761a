/*
 * Checks the build-in-game menus, the placement tool option, line names and the vehicle shop sort
 * hooks on data built for each test. The shop tests depend on VehicleShopSortOrder.lastSortOrder,
 * which is static, so they set or read it and rely on tests not running in parallel.
 */
using System.Linq;
using Xunit;

namespace PatchPlus.Tests{
    public class HookTests{
        [Fact]
        public void BuildInGameFillsStringsAtlasAndMenusOnce(){
            // Of all these objects, only office and shop reach the building menu and only bench
            // and oak reach the props menu. The depot, the pillar, the items of both stop stores
            // and the X13 store's items are left out.
            var ds = Game.Load(
                Game.Store("Default buildings", new BuildingObject { m_id = "office" }, new DepotObject { m_id = "depot" },
                    new BuildingObject { m_id = "shop", m_areaType = CityData.AreaType.Commercial },
                    new PropObject { m_id = "bench" }, new PillarObject { m_id = "pillar" }, new TreeObject { m_id = "oak" }),
                Game.Store("X01 stops", new StopObject { m_id = "x-stop" }),
                Game.Store("X13 structures", new BuildingObject { m_id = "bridge" }, new PropObject { m_id = "arch" }));
            // Calling CreateMenu twice checks that the second call adds no second atlas, sprite or
            // menu: the result should be one atlas beside the default and four menu stores.
            BuildInGame.CreateMenu(ds);
            BuildInGame.CreateMenu(ds);

            var strings = Singleton<Locale>.instance.m_currentLocaleDictionary;
            Assert.Equal("Buildings", strings["GUI_HINT_tools-buildingame"]);
            Assert.Equal("Build Props", strings["GUI_HINT_tools-BuildProps"]);
            var atlases = ds.m_atlasDataStores[0].m_atlasInfo;
            Assert.Equal(2, atlases.Length);
            var sprites = atlases[1].m_atlas.spriteList;
            Assert.Equal(new[] { "tools-buildingame", "tools-BuildProps" }, sprites.Select(s => s.name));
            // The second sprite sits at x = 40 with a 40 × 40 size, so two sprites side by side
            // give the 80 × 40 texture checked below.
            Assert.Equal((40f, 0f, 40f, 40f), (sprites[1].outer.x, sprites[1].outer.y, sprites[1].outer.width, sprites[1].inner.height));
            Assert.Same(atlases[0].m_atlas.spriteMaterial.shader, atlases[1].m_atlas.spriteMaterial.shader);
            var texture = atlases[1].m_atlas.spriteMaterial.mainTexture;
            Assert.Equal((80, 40), (texture.width, texture.height));

            var buildings = Game.Items(ds, "BuildInGameMenu");
            Assert.Equal(new[] { "office buildingame/buildings", "shop buildingame/Commercial" },
                buildings.Select(i => i.m_object + " " + i.m_subMenu1 + "/" + i.m_subMenu2));
            Assert.Equal(new[] { "bench", "oak" }, Game.Items(ds, "BuildPropsMenu").Select(i => i.m_object));
            Assert.Equal(4, ds.m_menuDataStores.Length);
        }

        [Fact]
        public void RandomColorsFollowTheItemOptions(){
            var tool = new PlacementTool();
            // The option is found among the comma-separated pieces even when it is not the first
            // one. An item without options sets the flag back to false.
            BuildInGame.SetPlacementToolOptionsPre(tool, new MenuDataStore.MenuItemInfo { m_options = "x,randomcolors" });
            Assert.True(tool.PP_forceRandomColors);
            BuildInGame.SetPlacementToolOptionsPre(tool, new MenuDataStore.MenuItemInfo());
            Assert.False(tool.PP_forceRandomColors);
        }

        [Fact]
        public void LineNamesWithHashAreFormatted(){
            var line = new LineData { m_name = "#Line _", m_number = 4 };
            Assert.Equal("Line 4", LineName.GetLineName(line));
            Assert.Equal("Line 4", LineName.GetLineNumberHud(line));
            // A name without a leading # gives null from both calls, and so does the empty name.
            foreach (var name in new[] { "Line", "" }) {
                line.m_name = name;
                Assert.Null(LineName.GetLineName(line));
                Assert.Null(LineName.GetLineNumberHud(line));
            }
        }

        static VehicleShopDialog Shop(){
            string[] sorts = { "Capacity", "Price", "Quality", "Acceleration", "Energy", "Maintenance" };
            Singleton<Locale>.instance = new Locale();
            for (int i = 0; i < 6; i++)
                Singleton<Locale>.instance.m_currentLocaleDictionary["VEHICLESHOP_SORT_OPTION_" + i] = sorts[i];
            var shop = new VehicleShopDialog();
            shop.m_sortDropdown.m_options = sorts;
            // Vehicles are added in the order q3, q5, q4, each with capacity set to its negated
            // quality.
            foreach (var quality in new[] { 3, 5, 4 })
                shop.m_vehicles.Add(new VehicleShopDialog.ShopVehicle { m_name = "q" + quality, m_quality = quality, m_capacity = -quality });
            return shop;
        }

        [Fact]
        public void ShopRefreshAddsReversedOptionsAndRestoresChoice(){
            VehicleShopSortOrder.lastSortOrder = 8;
            var shop = Shop();
            VehicleShopSortOrder.Refresh(shop);
            // There are twelve entries: the six names, then each again with the -!- mark, so entry
            // 6 + i reverses entry i. The stored 8 is selected again.
            Assert.Equal(12, shop.m_sortDropdown.m_options.Length);
            Assert.Equal("Capacity", shop.m_sortDropdown.m_options[0]);
            Assert.Equal("-!- Capacity", shop.m_sortDropdown.m_options[6]);
            Assert.Equal("-!- Maintenance", shop.m_sortDropdown.m_options[11]);
            Assert.Equal(8, shop.m_sortDropdown.m_selected);
        }

        [Fact]
        public void ReversedEntrySortsHighestFirst(){
            var shop = Shop();
            shop.m_sortDropdown.SetValue(8);
            VehicleShopSortOrder.OnSortChange(shop);
            // Entry 8 is reversed Quality (8 - 6 = 2), which gives q5, q4, q3, and 8 is remembered
            // as the last order.
            Assert.Equal(new[] { "q5", "q4", "q3" }, shop.m_vehicles.Select(v => v.m_name));
            Assert.Equal(8, VehicleShopSortOrder.lastSortOrder);

            shop = Shop();
            shop.m_sortDropdown.SetValue(2);
            VehicleShopSortOrder.OnSortChange(shop);
            // For plain entry 2 the list keeps the order it was added in, so OnSortChange sorts
            // only for reversed entries, yet it still records 2.
            Assert.Equal(new[] { "q3", "q5", "q4" }, shop.m_vehicles.Select(v => v.m_name));
            Assert.Equal(2, VehicleShopSortOrder.lastSortOrder);
        }
    }
}
