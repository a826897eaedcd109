/*
 * Defines small data-transfer shapes for list and picker controls, plus a set of numbered
 * enumerations grouped inside one holder class. The DTO classes only carry a value and display
 * text, in different type combinations, for binding to selection controls. Most enumerations start
 * at 1 with explicit numbers, so the default value 0 of such a type matches no member.
 * CodeConfirmationMode, PasswordResetMode, LoginStatus and WarningType start at 0, so their
 * default is a real member. Explicit numbers tie each member to a fixed integer, so reordering or
 * inserting members does not change existing values.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using DairyDevelopmentApp.Models;

namespace DairyDevelopmentApp.Common
{
    #region Common Data Props
    /// <summary>
    /// Pairs an integer key with display text for a drop-down entry; because the key is an int, an
    /// enum member below can be stored in it by casting.
    /// </summary>
    public class DropListDTO
    {
        public int Value { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Same idea as DropListDTO, but both the key and the text are strings, so numeric keys have to
    /// be converted to text first.
    /// </summary>
    public class ComboboxDTO
    {
        public string ValueField { get; set; }
        public string TextField { get; set; }
    }

    /// <summary>
    /// Carries display text only; there is no separate key, so the text itself is what identifies
    /// the selection.
    /// </summary>
    public class PickerDTO
    {
        public string Text { get; set; }
    }

    public class @enum
    {
        /// <summary>
        /// Numbered consecutively from 1 to 14; a field of this type left unset holds 0, for which
        /// Enum.IsDefined returns false.
        /// </summary>
        public enum ChartTypes
        {
            CPL = 1,
            FMFP = 2,
            MCDMIMP = 3,
            MCFHQMP = 4,
            MFE = 5,
            MIAE = 6,
            MMP = 7,
            MMPMY = 8,
			MPL = 9,
			MPM = 10,
			MPPC = 11,
			OPAPPC = 12,
			YTDMP = 13,
			YTDPL = 14
        }

        /// <summary>
        /// Starts at 0, so the default value and a cast of the int 0 both give ForgotPassword,
        /// while 1 gives EmailConfirmation.
        /// </summary>
        public enum CodeConfirmationMode
        {
            ForgotPassword = 0,
            EmailConfirmation = 1
        }

        /// <summary>
        /// Values 1 to 4; 0 is not a member, so an unset field of this type matches none of Add,
        /// Edit, View or Remove.
        /// </summary>
        public enum CommandMood
        {
            Add = 1,
            Edit = 2,
            View = 3,
            Remove = 4
        }

        /// <summary>
        /// 240 members numbered consecutively from 1 to 240; underscores stand where a name has
        /// spaces, since identifiers cannot contain them, so ToString() on Costa_Rica returns
        /// "Costa_Rica" and a display needs '_' replaced by ' '.
        /// </summary>
        public enum Country
        {
            Afghanistan = 1,
            Albania = 2,
            Algeria = 3,
            American_Samoa = 4,
            Andorra = 5,
            Angola = 6,
            Anguilla = 7,
            Antarctica = 8,
            Antigua_and_Barbuda = 9,
            Argentina = 10,
            Armenia = 11,
            Aruba = 12,
            Australia = 13,
            Austria = 14,
            Azerbaijan = 15,
            Bahamas = 16,
            Bahrain = 17,
            Bangladesh = 18,
            Barbados = 19,
            Belarus = 20,
            Belgium = 21,
            Belize = 22,
            Benin = 23,
            Bermuda = 24,
            Bhutan = 25,
            Bolivia = 26,
            Bosnia_and_Herzegovina = 27,
            Botswana = 28,
            Brazil = 29,
            British_Indian_Ocean_Territory = 30,
            British_Virgin_Islands = 31,
            Brunei = 32,
            Bulgaria = 33,
            Burkina_Faso = 34,
            Burundi = 35,
            Cambodia = 36,
            Cameroon = 37,
            Canada = 38,
            Cape_Verde = 39,
            Cayman_Islands = 40,
            Central_African_Republic = 41,
            Chad = 42,
            Chile = 43,
            China = 44,
            ChristmasIsland = 45,
            Cocos_Islands = 46,
            Colombia = 47,
            Comoros = 48,
            Cook_Islands = 49,
            Costa_Rica = 50,
            Croatia = 51,
            Cuba = 52,
            Curacao = 53,
            Cyprus = 54,
            Czech_Republic = 55,
            Democratic_Republic_of_the_Congo = 56,
            Denmark = 57,
            Djibouti = 58,
            Dominica = 59,
            Dominican_Republic = 60,
            East_Timor = 61,
            Ecuador = 62,
            Egypt = 63,
            El_Salvador = 64,
            Equatorial_Guinea = 65,
            Eritrea = 66,
            Estonia = 67,
            Ethiopia = 68,
            Falkland_Islands = 69,
            Faroe_Islands = 70,
            Fiji = 71,
            Finland = 72,
            France = 73,
            French_Polynesia = 74,
            Gabon = 75,
            Gambia = 76,
            Georgia = 77,
            Germany = 78,
            Ghana = 79,
            Gibraltar = 80,
            Greece = 81,
            Greenland = 82,
            Grenada = 83,
            Guam = 84,
            Guatemala = 85,
            Guernsey = 86,
            Guinea = 87,
            Guinea_Bissau = 88,
            Guyana = 89,
            Haiti = 90,
            Honduras = 91,
            Hong_Kong = 92,
            Hungary = 93,
            Iceland = 94,
            India = 95,
            Indonesia = 96,
            Iran = 97,
            Iraq = 98,
            Ireland = 99,
            Isle_of_Man = 100,
            Israel = 101,
            Italy = 102,
            Ivory_Coast = 103,
            Jamaica = 104,
            Japan = 105,
            Jersey = 106,
            Jordan = 107,
            Kazakhstan = 108,
            Kenya = 109,
            Kiribati = 110,
            Kosovo = 111,
            Kuwait = 112,
            Kyrgyzstan = 113,
            Laos = 114,
            Latvia = 115,
            Lebanon = 116,
            Lesotho = 117,
            Liberia = 118,
            Libya = 119,
            Liechtenstein = 120,
            Lithuania = 121,
            Luxembourg = 122,
            Macau = 123,
            Macedonia = 124,
            Madagascar = 125,
            Malawi = 126,
            Malaysia = 127,
            Maldives = 128,
            Mali = 129,
            Malta = 130,
            Marshall_Islands = 131,
            Mauritania = 132,
            Mauritius = 133,
            Mayotte = 134,
            Mexico = 135,
            Micronesia = 136,
            Moldova = 137,
            Monaco = 138,
            Mongolia = 139,
            Montenegro = 140,
            Montserrat = 141,
            Morocco = 142,
            Mozambique = 143,
            Myanmar = 144,
            Namibia = 145,
            Nauru = 146,
            Nepal = 147,
            Netherlands = 148,
            Netherlands_Antilles = 149,
            New_Caledonia = 150,
            New_Zealand = 151,
            Nicaragua = 152,
            Niger = 153,
            Nigeria = 154,
            Niue = 155,
            North_Korea = 156,
            Northern_Mariana_Islands = 157,
            Norway = 158,
            Oman = 159,
            Pakistan = 160,
            Palau = 161,
            Palestine = 162,
            Panama = 163,
            Papua_New_Guinea = 164,
            Paraguay = 165,
            Peru = 166,
            Philippines = 167,
            Pitcairn = 168,
            Poland = 169,
            Portugal = 170,
            Puerto_Rico = 171,
            Qatar = 172,
            Republic_of_the_Congo = 173,
            Reunion = 174,
            Romania = 175,
            Russia = 176,
            Rwanda = 177,
            Saint_Barthelemy = 178,
            Saint_Helena = 179,
            Saint_Kitts_and_Nevis = 180,
            Saint_Lucia = 181,
            Saint_Martin = 182,
            Saint_Pierre_and_Miquelon = 183,
            Saint_Vincent_and_the_Grenadines = 184,
            Samoa = 185,
            San_Marino = 186,
            Sao_Tome_and_Principe = 187,
            Saudi_Arabia = 188,
            Senegal = 189,
            Serbia = 190,
            Seychelles = 191,
            Sierra_Leone = 192,
            Singapore = 193,
            Sint_Maarten = 194,
            Slovakia = 195,
            Slovenia = 196,
            Solomon_Islands = 197,
            Somalia = 198,
            South_Africa = 199,
            South_Korea = 200,
            South_Sudan = 201,
            Spain = 202,
            Sri_Lanka = 203,
            Sudan = 204,
            Suriname = 205,
            Svalbard_and_Jan_Mayen = 206,
            Swaziland = 207,
            Sweden = 208,
            Switzerland = 209,
            Syria = 210,
            Taiwan = 211,
            Tajikistan = 212,
            Tanzania = 213,
            Thailand = 214,
            Togo = 215,
            Tokelau = 216,
            Tonga = 217,
            Trinidad_and_Tobago = 218,
            Tunisia = 219,
            Turkey = 220,
            Turkmenistan = 221,
            Turks_and_Caicos_Islands = 222,
            Tuvalu = 223,
            U_S_Virgin_Islands = 224,
            Uganda = 225,
            Ukraine = 226,
            United_Arab_Emirates = 227,
            United_Kingdom = 228,
            United_States = 229,
            Uruguay = 230,
            Uzbekistan = 231,
            Vanuatu = 232,
            Vatican = 233,
            Venezuela = 234,
            Vietnam = 235,
            Wallis_and_Futuna = 236,
            Western_Sahara = 237,
            Yemen = 238,
            Zambia = 239,
            Zimbabwe = 240
        }

        /// <summary>
        /// 25 members numbered consecutively from 1 to 25.
        /// </summary>
        public enum Distric
        {
            Ampara = 1,
            Anuradhapura = 2,
            Badulla = 3,
            Batticaloa = 4,
            Colombo = 5,
            Galle = 6,
            Gampaha = 7,
            Hambantota = 8,
            Jaffna = 9,
            Kalutara = 10,
            Kandy = 11,
            Kegalle = 12,
            Kilinochchi = 13,
            Kurunegala = 14,
            Mannar = 15,
            Matale = 16,
            Matara = 17,
            Moneragala = 18,
            Mullaitivu = 19,
            Nuwara_Eliya = 20,
            Polonnaruwa = 21,
            Puttalam = 22,
            Ratnapura = 23,
            Trincomalee = 24,
            Vavuniya = 25
        }

        enum LoginStatus
        {
            InvalidUser = 0
        }

        /// <summary>
        /// Values 1 to 3; PasswordReset here is 3, unrelated to the value of
        /// PasswordResetMode.PasswordReset or Status.Reset_Password.
        /// </summary>
        public enum NotificationStatus
        {
            ActiveNotifications = 1,
            InactiveNotifications = 2,
            PasswordReset = 3
        }

        /// <summary>
        /// The order is the reverse of CodeConfirmationMode: here ForgotPassword is 1, there it is
        /// 0, so casting the same int into the two enums gives different members.
        /// </summary>
        public enum PasswordResetMode
        {
            PasswordReset = 0,
            ForgotPassword = 1
        }

        /// <summary>
        /// Nine members numbered consecutively from 1 to 9.
        /// </summary>
        public enum Provence
        {
            Central = 1,
            Eastern = 2,
            North_Central = 3,
            Northern = 4,
            North_Western = 5,
            Sabaragamuwa = 6,
            Southern = 7,
            Uva = 8,
            Western = 9
        }

        /// <summary>
        /// Values 1 to 6; Reset_Password (4) and Forgot_Password (5) do not equal the numbers of
        /// the same-named members in the other enums, so these values are not interchangeable
        /// across types.
        /// </summary>
        public enum Status
        {
            Active = 1,
            Pending = 2,
            Inactive = 3,
            Reset_Password = 4,
            Forgot_Password = 5,
            Email_Confirmation = 6
        }

        /// <summary>
        /// Values 1 to 4, with 0 matching no title.
        /// </summary>
        public enum Title
        {
            Mr = 1,
            Ms = 2,
            Miss = 3,
            Mrs = 4
        }

        /// <summary>
        /// Starts at 0, so an unset WarningType is Success; the remaining members follow as 1, 2
        /// and 3.
        /// </summary>
        public enum WarningType
        {
            Success = 0,
            Info = 1,
            Warning = 2,
            Danger = 3
        }
    }
    #endregion
}
