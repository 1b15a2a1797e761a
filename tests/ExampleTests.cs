/*
 * Runs the example's entry point by reflection with four scripted lines as standard input, then
 * checks its captured output for a line from each hook and from the chat loop. The console streams
 * are put back in finally, so a failing run does not leave later tests writing into the
 * StringWriter.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace PatchPlus.Tests{
    public class ExampleTests{
        [Fact]
        public void ExampleRunsEachHookAndTheChat(){
            var output = new StringWriter();
            var (input, console) = (Console.In, Console.Out);
            Console.SetIn(new StringReader("#help\n#speed 3\n#speed\nhello\n"));
            Console.SetOut(output);
            try {
                Assembly.Load("Example").EntryPoint.Invoke(null, null);
            } finally {
                Console.SetIn(input);
                Console.SetOut(console);
            }
            foreach (var line in new[] { "road-velvavan3bp roads/road road lanes=3,parking,buslane", "BINGAME1shop buildingame/Commercial",
                "metro-stop-03 types: metro, tram", "PP_forceRandomColors: True", "Preview lanes=0,shoulder: lanes 0/0", "mask 3 -> 1",
                "Line name: Line 4, HUD: Line 4", "By -!- Quality: Bus B, Bus C, Bus A", "> speed", "> SimulationSpeed: 3", "chat: hello" })
                Assert.Contains(line, output.ToString());
        }
    }
}
