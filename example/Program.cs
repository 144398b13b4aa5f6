/*
 * Builds a RadLinkedList from the command-line words, prints it, trims both ends and prints again.
 * It then reports RadTimerController.ContinuouslyTick and the time zones Time reads from the
 * registry. It ends by looking up the current zone's information and printing whether
 * Time.SetTimeZone accepted it.
 */
using System;
using RalriVo.DataStructures;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace RalriVo.Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            RadLinkedList<string> words = new RadLinkedList<string>();
            foreach (string word in args)
            {
                words.AddLast(word);
            }
            PrintWords(words);

            try
            {
                // With a single word, RemoveFirst empties the list, so RemoveLast throws
                // InvalidOperationException and the second print is skipped; with no words,
                // RemoveFirst throws at once.
                words.RemoveFirst();
                words.RemoveLast();
                PrintWords(words);
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine(e.Message);
            }

            Console.WriteLine("ContinuouslyTick: " + RadTimerController.ContinuouslyTick);

            TimeZoneCollection zones = Time.GetTimeZones();
            // Returning here also skips the current-zone lookup and the SetTimeZone call below.
            if (zones == null)
            {
                Console.WriteLine("The registry has no Time Zones key.");
                return;
            }

            foreach (string display in zones.Keys)
            {
                SystemTime.TimeZoneInformation zone = zones[display];
                Console.WriteLine(display + ": " + zone.standardName + ", bias " + zone.bias);
            }

            SystemTime.TimeZoneInformation current = Time.GetTimeZoneInformation(TimeZone.CurrentTimeZone);
            Console.WriteLine("Current zone: " + current.daylightName + ", bias " + current.bias);
            Console.WriteLine("SetTimeZone: " + Time.SetTimeZone(current));
        }

        private static void PrintWords(RadLinkedList<string> words)
        {
            // The ring never reaches null, so the walk stops on coming back to First.
            Console.Write(words.Count + " words:");
            RadLinkedListNode<string> node = words.First;
            // An empty list has no First, so only the count and a line break are printed.
            if (node != null)
            {
                do
                {
                    Console.Write(" " + node.Value);
                    node = node.Next;
                }
                while (node != words.First);
            }
            Console.WriteLine();
        }
    }
}
