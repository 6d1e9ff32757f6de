/*
 * Holds item names grouped by category, one list of strings per category.
 */
using System.Collections.Generic;

namespace FentaTro.Resources
{
    public class ItemList
    {
        /// <summary>
        /// Every list is null until assigned, since no property has an initializer.
        /// </summary>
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
    }
}
