/*
 * Feeds chat lines to PPConsole.CheckCommand on one MessagePanel and checks both the lines written
 * back and the changes to the game state and camera. The constructor builds a tagged GameState
 * object and a tagged main camera and keeps their components, so a test can read the effects
 * directly. Run clears the panel's messages first and asserts that the line counted as a command,
 * so each result holds only that command's output.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace PatchPlus.Tests{
    public class ConsoleTests{
        readonly MessagePanel m_chat = new MessagePanel();
        readonly GameState m_gameState;
        readonly Camera m_camera;

        public ConsoleTests(){
            var gameObject = new GameObject("GameState", typeof(GameState));
            gameObject.tag = "GameState";
            m_gameState = gameObject.GetComponent<GameState>();
            var camera = new GameObject("Main Camera", typeof(CameraController));
            camera.tag = "MainCamera";
            m_camera = camera.GetComponent<CameraController>().m_camera;
        }

        /// <summary>
        /// The returned list is the panel's own, and the next Run clears it, so compare it before
        /// running another command.
        /// </summary>
        List<string> Run(string line){
            m_chat.m_messageBar.m_messages.Clear();
            Assert.True(PPConsole.CheckCommand(m_chat, line));
            return m_chat.m_messageBar.m_messages;
        }

        [Fact]
        public void HelpListsTheCommandsAndOtherLinesStayChat(){
            var commands = new[] { "Possible commands:", "patchplus", "ruleset", "citygrowth", "camera", "speed", "help" };
            Assert.Equal(commands, Run("#help"));
            Assert.Equal(commands, Run("##help"));
            // A line without the leading #, a bare #, an unknown command and an empty line all
            // stay chat.
            foreach (var line in new[] { "help", "#", "#nope", "" })
                Assert.False(PPConsole.CheckCommand(m_chat, line));
        }

        [Fact]
        public void CityGrowthAndRulesetAreSet(){
            Assert.Equal(new[] { "CityGrowth: 5" }, Run("#citygrowth 5"));
            Assert.ThrowsAny<Exception>(() => PPConsole.CheckCommand(m_chat, "#citygrowth x"));
            Assert.Equal(5, m_gameState.m_cityGrowth);
            // The double space yields no empty ruleset name, so only a and b are stored.
            Assert.Equal(new[] { "Apply Ruleset Names:", "RulesetNames:", "a", "b" }, Run("#ruleset  a b"));
            Assert.Equal(new[] { "a", "b" }, m_gameState.m_rulesetManager.m_rulesetNames);
        }

        [Fact]
        public void CameraTogglesOneLayerAndListsNames(){
            // Bit 3 is 1 << 3 = 8, shown in binary as 1000, and running the same command again
            // toggles it back to 0.
            Assert.Equal(new[] { "Camera Culling: ", "1000" }, Run("#camera 3"));
            Assert.Equal(new[] { "Camera Culling: ", "0" }, Run("#camera 3"));
            Assert.Equal(0, m_camera.cullingMask);
            // LayerMask.layerNames is static, so this name stays set for any test that runs later.
            LayerMask.layerNames[2] = "Water";
            var listed = Run("#camera");
            Assert.Equal(26, listed.Count);
            Assert.Equal("2: Water", listed[3]);
        }

        [Fact]
        public void SpeedIsQueuedAndShowsTheOldValue(){
            Assert.Equal(new[] { "SimulationSpeed: 0" }, Run("#speed 3"));
            m_gameState.m_actionManager.RunActions(m_gameState);
            Assert.Equal(new[] { "SimulationSpeed: 3" }, Run("#speed"));
        }

        [Fact]
        public void PatchPlusFindsTheBuildInGameAtlas(){
            var ds = Game.Load();
            ds.RefreshAtlases();
            Assert.DoesNotContain("It works!", Run("#patchplus"));
            BuildInGame.CreateMenu(ds);
            ds.RefreshAtlases();
            Assert.Equal(new[] { "Trying to get atlas", "It works!", "A key is there...", "It works!" }, Run("#patchplus"));
        }
    }
}
