/*
 * Applies road option strings to a RoadType; of the comma-separated tokens only "lanes=0" acts,
 * setting m_laneCountA and m_laneCountB to 0, and the others are ignored.
 */
using System;
using UnityEngine;

namespace PatchPlus{
    public class NewRoadTypes
    {
        public static void PreviewGenerate(string options, RoadType type)
        {
            foreach (string option in options.Split(','))
            {
                switch (option)
                {
                    case "lanes=0":
                        {
                            type.m_laneCountA = type.m_laneCountB = 0;
                            continue;
                        }
                }
            }
        }
    }
}
