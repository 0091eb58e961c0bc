// Starts the app as its scene would (--client: the client-app build) and reads commands: type N text, click N, right N, hover N, quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static void Main(string[] args)
    {
        // --client anywhere among the arguments sets the client-app flag; Run then lets every due
        // Start and first coroutine step finish before the first screen.
        Scene.Load(args.Contains("--client"));
        Scene.Run();
        Console.Write(Scene.Screen() + "> ");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // At most three parts, so the text keeps its spaces: "type 2 a b" gives type, 2 and "a
            // b".
            string[] words = line.Trim().Split(' ', 3);
            try
            {
                // N counts from 1 over what the last Screen numbered; a missing, non-numeric or
                // out-of-range N throws and lands in the catch, as does an unknown command.
                GameObject target = Scene.numbered[int.Parse(words[1]) - 1];
                if (words[0] == "type")
                {
                    Scene.Type(target, words.Length > 2 ? words[2] : "");
                }
                else if (words[0] == "click" || words[0] == "right")
                {
                    Scene.Click(target, words[0] == "click" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right);
                }
                else if (words[0] == "hover")
                {
                    Scene.Hover(target);
                }
                else
                {
                    throw new FormatException();
                }
                Scene.Run();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " (commands: type N text, click N, right N, hover N, quit)");
            }
            Console.Write("----\n" + Scene.Screen() + "> ");
        }
    }
}
