/*
 * These tests check that ItemIDCreator.CreateJsonFile writes itemID.json into the program folder.
 * They also check that JsonFile.LoadConfig(path).GetAllItems returns every item ID in file order,
 * and that an empty file gives an empty list.
 */
using System;
using System.IO;
using System.Linq;
using FentaTro.Resources;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FentaTro.Tests
{
    public class ItemCatalogTests
    {
        [Fact]
        public void CatalogWrittenOnFirstRunIsReadBackCategoryByCategoryInOrder()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "itemID.json");
            // File.Delete does not throw when the file is missing. This makes sure the catalog is
            // written fresh by this run.
            File.Delete(path);

            new ItemIDCreator().CreateJsonFile();
            var items = new JsonFile().LoadConfig(path).GetAllItems();

            // The file is parsed separately as a JSON object with 13 category properties. The
            // expected list joins each category's string array in file order, so its first and
            // last ids are fixed.
            var categories = JObject.Parse(File.ReadAllText(path)).Properties().ToList();
            Assert.Equal(13, categories.Count);
            Assert.Equal(categories.SelectMany(c => c.Value.Values<string>()), items);
            Assert.Equal("PrimalItemResource_SubstrateAbsorbent_C", items.First());
            Assert.Equal("PrimalItemTrophy_ARKLogo_C", items.Last());
        }

        [Fact]
        public void EmptyCatalogFileGivesAnEmptyList()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(path, "");
            try
            {
                // An empty file gives an empty list, not an exception.
                Assert.Empty(new JsonFile().LoadConfig(path).GetAllItems());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
