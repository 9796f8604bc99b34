// The host's part, which Unity's player does in the game: loads the scene, stands in for the touch
// screen and the display, and runs frames, from commands typed on standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {
    private const string COMMANDS = "Commands: tap X Y (screen pixel, 0 0 at the bottom left) | click NAME | wait SECONDS | show | quit";

    public static void Main() {
        // Saves go to a "saves" folder under the current working directory, not under a per-user
        // location.
        Application.persistentDataPath = Path.Combine(Environment.CurrentDirectory, "saves");
        Scene scene = Scene.Load();
        string line;
        // The loop ends at the end of input or on a line that is exactly "quit" once trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            // The line splits into at most two parts, so a click name keeps any spaces after the
            // command word.
            string[] words = line.Trim().Split(' ', 2);
            string[] numbers = words.Length > 1 ? words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
            // The invariant culture makes "12.5" parse the same in every locale. A tap needs
            // exactly two numbers.
            if (words[0] == "tap" && numbers.Length == 2 && float.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) {
                scene.Tap(x, y);
            } else if (words[0] == "click" && words.Length > 1) {
                // Click gives null when the press took effect, so only a refusal is printed.
                string refused = scene.Click(words[1].Trim());
                if (refused != null) {
                    Console.WriteLine(refused);
                }
            } else if (words[0] == "wait" && numbers.Length == 1 && float.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
                scene.Wait(seconds);
            } else if (words[0] == "show") {
                Console.WriteLine(scene.Show());
            } else {
                // Any unknown word, wrong count of numbers or unparsable number prints the usage
                // line.
                Console.WriteLine(COMMANDS);
            }
        }
    }
}
