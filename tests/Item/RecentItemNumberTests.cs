/*
 * Tests the two recent item number lists. The setup clears the user's saved lists before each test
 * and again after it. The used-numbers list moves a repeated number to the front and drops the
 * oldest beyond ten; the compared list leaves a repeated name where it already was.
 */
using System;
using System.IO;
using Connectivity.Application.VaultBase;
using Connectivity.Common;
using Connectivity.Explorer.Framework;
using Connectivity.Explorer.Item;
using Xunit;

namespace Tests.Item
{
    /// <summary>J15: the recent item number lists, most recent first, at most ten, kept per user as XML.</summary>
    [Collection("Item")]
    public class RecentItemNumberTests : IDisposable
    {
        /// <summary>
        /// Runs the same cleanup before each test as after it, so files left by an earlier run
        /// cannot leak into the first test.
        /// </summary>
        public RecentItemNumberTests() { Dispose(); }

        /// <summary>Sign-out drops the lists; without the user's files the next Instance starts empty.</summary>
        public void Dispose()
        {
            VaultExplorerAppBase.Instance.SignOut();
            string folder = Path.Combine(ExplorerApp.Application.GetPreferenceLocation(EPreferenceLocationType.LocalUserSettings), "Objects");
            foreach (var name in new[] { "FrequentlyUsedItemNumbers.xml", "FrequentlyComparedItemNumbers.xml" })
                File.Delete(Path.Combine(folder, name));
        }

        [Fact]
        public void UsedNumbers_RepeatMovesToFront_EleventhDropsOldest_AndSurvivesSignOut()
        {
            var used = FrequentlyUsedItemNumbers.Instance();
            foreach (var n in new[] { "A", "B", "C" }) used.AddItemNumber(n);
            // Adding A again moves it ahead of C and B, and the empty string is ignored, giving A,
            // C, B.
            used.AddItemNumber("A");
            used.AddItemNumber("");
            Assert.Equal(new[] { "A", "C", "B" }, used.ItemNumbers);

            // Ten more numbers push the list past its limit of ten. The oldest entries fall off,
            // so B is gone and N9, the newest, is first.
            for (int i = 0; i < 10; i++) used.AddItemNumber("N" + i);
            Assert.Equal(10, used.ItemNumbers.Count);
            Assert.Equal("N9", used.ItemNumbers[0]);
            Assert.DoesNotContain("B", used.ItemNumbers);

            // SaveAll writes the lists to disk before sign-out drops them. The next Instance is
            // therefore a new object, loaded from the user's file with the same numbers.
            XmlPersister.SaveAll();
            VaultExplorerAppBase.Instance.SignOut();
            var again = FrequentlyUsedItemNumbers.Instance();
            Assert.NotSame(used, again);
            Assert.Equal(used.ItemNumbers, again.ItemNumbers);
        }

        [Fact]
        public void ComparedNumbers_KeepRepeatInPlace()
        {
            RecentlyUsedNameList compared = FrequentlyComparedItemNumbers.Instance();
            foreach (var n in new[] { "A", "B", "A" }) compared.AddName(n);
            // Adding A again after B leaves the order at B, A rather than moving A ahead.
            Assert.Equal(new[] { "B", "A" }, compared.GetNames());
        }
    }
}
