/*
 * Runs text commands typed into a message panel: input starting with '#' is split into words, and
 * the first word selects a handler from a static table. Each handler gets the full word array,
 * with the command name at index 0, and reports through addMessage. addMessage writes to the panel
 * stored by the latest CheckCommand call. The handlers read and change game state found by tag:
 * rulesets, city growth, camera culling layers and simulation speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.ComponentModel;
using System.Reflection.Emit;

namespace PatchPlus{
    public class PPConsole{
        public static MessagePanel panel = null;
        
        /// <summary>
        /// Keys are matched exactly and case-sensitively against the first word; Help lists them in
        /// the dictionary's enumeration order.
        /// </summary>
        protected static Dictionary<string, Action<string[]>> commandlist = new Dictionary<string, Action<string[]>>();
        static PPConsole(){
            commandlist.Add("patchplus", PPTest);
            commandlist.Add("ruleset", ruleset);
            commandlist.Add("citygrowth", CityGrowth);
            commandlist.Add("camera", CameraMode);
            commandlist.Add("speed", Speed);
            commandlist.Add("help", Help);
        }
        
        public static bool CheckCommand(MessagePanel that, string userinput)
        {
            // Returns false for anything not starting with '#', and also for a lone "#" or an
            // unknown command, so the caller can tell whether a command was handled.
            if(string.IsNullOrEmpty(userinput) || userinput[0] != '#')
                return false;
            // All leading '#' characters are trimmed and repeated spaces collapse, e.g. "##speed
            // 4" gives ["speed", "4"].
            string[] splitinput = userinput.TrimStart('#').Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            
            if(splitinput.Length < 1) 
                return false;
                
            // Stored before dispatch because every handler writes through addMessage, which reads
            // this field.
            panel = that;
            
            Action<string[]> method;
            if(commandlist.TryGetValue(splitinput[0], out method)){
                method(splitinput);
                return true;
            }
            return false;
        }

        public static void addMessage(string msg){
            panel.m_messageBar.AddMessage(msg, null, false);
        }
        public static void PPTest(string[] args){
            addMessage("Trying to get atlas");
            UIAtlas atlas = DataStoreManager.GetAtlasInfo("tools-buildingame");
            if(atlas != null){
                addMessage("It works!");
            } else {
                addMessage("Nope!");
            }
            var all = SingletonGameObject<DataStoreManager>.instance.m_atlases;
            foreach (var key in all.Keys) {
                CODebug.Log(LogLevel.Log, "A: " +key);
            }
            {
                UIAtlas value;
                if (SingletonGameObject<DataStoreManager>.instance.m_atlases.TryGetValue("tools-buildingame", out value)) {
                    addMessage("A key is there...");
                }
                if(value != null){
                    addMessage("It works!");
                } else {
                    addMessage("Nope!");
                }
            }
        }
        public static void Help(string[] args){
            addMessage("Possible commands:");
            foreach (var key in commandlist.Keys) {
                addMessage(key);
            }
        }
        
        public static void ruleset(string[] args){
            GameState gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameState>();
            RulesetManager ruleset = gameState.m_rulesetManager;
            if(args.Length > 1){
                addMessage("Apply Ruleset Names:");
                // Replaces the ruleset list with every word after the command, e.g. "#ruleset a b"
                // sets ["a", "b"]; the names are listed afterwards in either case.
                var rls = new string[args.Length-1];
                Array.Copy(args, 1, rls, 0, args.Length-1);
                ruleset.m_rulesetNames = rls;
            }
            addMessage("RulesetNames:");
            foreach (var rule in ruleset.m_rulesetNames) {
                addMessage(rule);
            }
        }
        public static void CityGrowth(string[] args){
            GameState gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameState>();
            if(args.Length > 1){
                int growth = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(args[1]);
                gameState.m_cityGrowth = growth;
            }
            addMessage("CityGrowth: " + gameState.m_cityGrowth);
        }
        public static void CameraMode(string[] args){
            CameraController cameraController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
            addMessage("Camera Culling: ");
            if(args.Length > 1){
                int mask = cameraController.m_camera.cullingMask;
                int index = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(args[1]);
                // Toggles one layer bit: index 3 gives flag 8, which is set if clear and cleared
                // if set. Without an argument, layers 0 to 23 are listed instead; the mask is
                // printed in binary either way.
                int flag = 1<<index;
                if((mask & flag) == 0)
                    mask |= flag;
                else
                    mask &= ~(flag);
                cameraController.m_camera.cullingMask = mask;
            } else {
                for(int i = 0; i < 24; i++){
                    addMessage(i.ToString()+": "+LayerMask.LayerToName(i));
                }
            }
            addMessage(Convert.ToString(cameraController.m_camera.cullingMask, 2));
        }
        public static void Speed(string[] args) {
            GameState gameState = GameObject.FindGameObjectWithTag("GameState").GetComponent<GameState>();
            if (args.Length > 1) {
                int value = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(args[1]);
                // The speed change is submitted as an action for the local player through the
                // action manager, not written to gameState directly.
                gameState.m_actionManager.AddAction(new SetSpeedAction(value, gameState.m_localPlayer));
            }
            addMessage("SimulationSpeed: " + gameState.m_simulationSpeed);
        }
    }
}
