/*
 * Loads a JSON file of item names grouped by category and flattens those groups into one list.
 * LoadConfig deserializes the whole file into ALLItems with Newtonsoft.Json, and GetAllItems then
 * joins whichever category lists the JSON supplied.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;

namespace FentaTro.Resources
{
    public class JsonFile
    {
        public ALLItems LoadConfig(string filePath)
        {
            // File.ReadAllText throws if the file is missing; a JSON literal null deserializes to
            // null and is replaced by an empty ALLItems whose lists are all null.
            return JsonConvert.DeserializeObject<ALLItems>(File.ReadAllText(filePath)) ?? new ALLItems();
        }
    }
    /// <summary>
    /// Each property is filled from the JSON array of the same name; a category missing from the
    /// JSON stays null.
    /// </summary>
    public class ALLItems
    {
        public List<string> Resources { get; set; }
        public List<string> Tools { get; set; }
        public List<string> Armour { get; set; }
        public List<string> Saddles { get; set; }
        public List<string> Structures { get; set; }
        public List<string> Dyes { get; set; }
        public List<string> Consumables { get; set; }
        public List<string> Farming { get; set; }
        public List<string> Seeds { get; set; }
        public List<string> Weapons { get; set; }
        public List<string> Ammunition { get; set; }
        public List<string> Artifacts { get; set; }
        public List<string> Trophies { get; set; }

        /// <summary>
        /// Appends the categories in the fixed order below and skips null lists; duplicates across
        /// categories are kept, and an object with no lists gives an empty list.
        /// </summary>
        public List<string> GetAllItems()
        {
            var allItems = new List<string>();

            if (Resources != null)
                allItems.AddRange(Resources);

            if (Tools != null)
                allItems.AddRange(Tools);

            if (Armour != null)
                allItems.AddRange(Armour);

            if (Saddles != null)
                allItems.AddRange(Saddles);

            if (Structures != null)
                allItems.AddRange(Structures);

            if (Dyes != null)
                allItems.AddRange(Dyes);

            if (Consumables != null)
                allItems.AddRange(Consumables);

            if (Farming != null)
                allItems.AddRange(Farming);

            if (Seeds != null)
                allItems.AddRange(Seeds);

            if (Weapons != null)
                allItems.AddRange(Weapons);

            if (Ammunition != null)
                allItems.AddRange(Ammunition);

            if (Artifacts != null)
                allItems.AddRange(Artifacts);

            if (Trophies != null)
                allItems.AddRange(Trophies);

            return allItems;
        }
    }
    }
