/*
 * Builds a fixed-width text key for sorting devices. GetCompositeSort writes each of the thirteen
 * counts as three digits: red counts first, then yellow, then People. Comparing keys as strings
 * therefore orders devices by red toilet-paper count first and then by each later count in turn.
 */
using System.Text;

namespace Mango.Views
{
    /// <summary>
    /// Internal mechanism for sorting devices by status colors/icons
    /// </summary>
    class DeviceListCompositeSortOrder
    {
        public int RedToiletPaper { get; set; }
        public int RedVisitor { get; set; }
        public int RedHandTowel { get; set; }
        public int RedSkincare { get; set; }
        public int RedBin { get; set; }
        public int RedPeople { get; set; }

        public int YellowToiletPaper { get; set; }
        public int YellowVisitor { get; set; }
        public int YellowHandTowel { get; set; }
        public int YellowSkincare { get; set; }
        public int YellowBin { get; set; }
        public int YellowPeople { get; set; }

        public int People { get; set; }

        public string GetCompositeSort()
        {
            // Example: RedToiletPaper 2, People 10 and all others 0 give "002", then 33 zeros,
            // then "010".
            StringBuilder sb = new StringBuilder(200);
            sb.Append(ConvertToSubString(RedToiletPaper));
            sb.Append(ConvertToSubString(RedVisitor));
            sb.Append(ConvertToSubString(RedHandTowel));
            sb.Append(ConvertToSubString(RedSkincare));
            sb.Append(ConvertToSubString(RedBin));
            sb.Append(ConvertToSubString(RedPeople));

            sb.Append(ConvertToSubString(YellowToiletPaper));
            sb.Append(ConvertToSubString(YellowVisitor));
            sb.Append(ConvertToSubString(YellowHandTowel));
            sb.Append(ConvertToSubString(YellowSkincare));
            sb.Append(ConvertToSubString(YellowBin));
            sb.Append(ConvertToSubString(YellowPeople));

            sb.Append(ConvertToSubString(People));

            return sb.ToString();
        }
        private string ConvertToSubString(int count)
        {
            // Caps values at three digits so every field keeps the same width; 5 gives "005" and
            // 1200 gives "999", so a key built from counts of 0 and up is 39 characters.
            if (count >= 999)
                return "999";
            return count.ToString("D3");
        }
    }
}
