/*
 * Maps readable names to one-character strings whose code points pick glyphs in an icon font, so a
 * label using that font shows a picture instead of a letter. Every member is a static string built
 * once by the type initializer. The values run from 0xE900 through 0xE9A3 in steps of one, so they
 * follow the glyph order in the font rather than the order of the names. Nothing is held per
 * instance, and callers read the static fields directly.
 */
namespace Mango.Assets
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal and its fields can be reached
    /// only from this assembly.
    /// </summary>
    class Icons
    {
        /// <summary>
        /// The constructor does nothing and the type has no instance members, so an Icons object
        /// gives access to nothing the static fields do not already provide.
        /// </summary>
        public Icons()
        {

        }

        /// <summary>
        /// The cast matters: (char)0xE900 + "" turns the char into a one-character string holding
        /// U+E900, while 0xE900 + "" without the cast would format the int as the five-character
        /// text "59648". Code points from 0xE000 to 0xF8FF belong to the Unicode Private Use Area,
        /// which has no standard meaning, so the glyph shown depends entirely on the font applied.
        /// </summary>
        public static string IconAdd = (char)0xE900 + "";

        /// <summary>
        /// Each following field is one code point above the one before, so IconAlert is 0xE901, and
        /// a field's position from the start is its value minus 0xE900, here 1.
        /// </summary>
        public static string IconAlert = (char)0xE901 + "";

        public static string IconArmchair = (char)0xE902 + "";

        public static string IconArrow_left = (char)0xE903 + "";

        public static string IconArrow_right_alt = (char)0xE904 + "";

        public static string IconBar_chart_square = (char)0xE905 + "";

        public static string IconBathroom_mirror = (char)0xE906 + "";

        public static string IconBattery_empty = (char)0xE907 + "";

        public static string IconBattery_full = (char)0xE908 + "";

        public static string IconBattery_low = (char)0xE909 + "";

        public static string IconBed = (char)0xE90A + "";

        public static string IconBedside_table = (char)0xE90B + "";

        public static string IconBell = (char)0xE90C + "";

        public static string IconBin = (char)0xE90D + "";

        public static string IconBlock = (char)0xE90E + "";

        public static string IconBook_shelf = (char)0xE90F + "";

        public static string IconBubbles = (char)0xE910 + "";

        /// <summary>
        /// These are static fields, not const, so they are evaluated at run time when the type is
        /// first used and cannot appear where a constant is required, such as a switch case label
        /// or an attribute argument.
        /// </summary>
        public static string IconCalendar = (char)0xE911 + "";

        public static string IconCamera = (char)0xE912 + "";

        public static string IconChat = (char)0xE913 + "";

        public static string IconChat_alt = (char)0xE914 + "";

        public static string IconCheckmark = (char)0xE915 + "";

        public static string IconCheckmark_20 = (char)0xE916 + "";

        public static string IconCheckmark_circle = (char)0xE917 + "";

        public static string IconCheckmark_circle_filled = (char)0xE918 + "";

        public static string IconCheckmark_square = (char)0xE919 + "";

        public static string IconChevron_down_circle = (char)0xE91A + "";

        public static string IconChevron_left = (char)0xE91B + "";

        public static string IconChevron_left_circle = (char)0xE91C + "";

        public static string IconChevron_right = (char)0xE91D + "";

        public static string IconChevron_right_circle = (char)0xE91E + "";

        public static string IconChevron_up_circle = (char)0xE91F + "";

        public static string IconClean_wall = (char)0xE920 + "";

        public static string IconClean_window = (char)0xE921 + "";

        /// <summary>
        /// IconCleanFrame sits after IconClean_window, out of strict alphabetical order; the value
        /// comes from the glyph's position in the font, so moving these lines without changing the
        /// numbers leaves every icon the same.
        /// </summary>
        public static string IconCleanFrame = (char)0xE922 + "";

        public static string IconCleaning_cart = (char)0xE923 + "";

        public static string IconCleaning_cart_alert = (char)0xE924 + "";

        public static string IconCleaning_cart_plus = (char)0xE925 + "";

        public static string IconCleaning_cart_speed = (char)0xE926 + "";

        public static string IconCleanSeating = (char)0xE927 + "";

        public static string IconClip = (char)0xE928 + "";

        public static string IconClock = (char)0xE929 + "";

        public static string IconCoffee_maker = (char)0xE92A + "";

        public static string IconCog = (char)0xE92B + "";

        public static string IconCopy = (char)0xE92C + "";

        public static string IconCopy_alt = (char)0xE92D + "";

        public static string IconCross = (char)0xE92E + "";

        public static string IconCross_big = (char)0xE92F + "";

        public static string IconCross_circle = (char)0xE930 + "";

        public static string IconCross_square = (char)0xE931 + "";

        /// <summary>
        /// The dispenser run takes 0xE932 to 0xE937, six consecutive glyphs; a new field must use a
        /// code point the font actually defines, because the string carries only the code point and
        /// no drawing of its own.
        /// </summary>
        public static string IconDispenser_centrefeed = (char)0xE932 + "";

        public static string IconDispenser_connected = (char)0xE933 + "";

        public static string IconDispenser_hand_towel = (char)0xE934 + "";

        public static string IconDispenser_roll = (char)0xE935 + "";

        public static string IconDispenser_skincare = (char)0xE936 + "";

        public static string IconDispenser_table = (char)0xE937 + "";

        public static string IconDoor_handle = (char)0xE938 + "";

        public static string IconDouble_checkmark = (char)0xE939 + "";

        public static string IconDownload = (char)0xE93A + "";

        public static string IconDownload_circle = (char)0xE93B + "";

        public static string IconDust_door = (char)0xE93C + "";

        public static string IconEmergency_button = (char)0xE93D + "";

        public static string IconEmpty_ash_tray = (char)0xE93E + "";

        public static string IconEmpty_dishwasher = (char)0xE93F + "";

        public static string IconEmpty_trash_bin = (char)0xE940 + "";

        public static string IconExchange = (char)0xE941 + "";

        public static string IconExchange_circle = (char)0xE942 + "";

        public static string IconExclamation = (char)0xE943 + "";

        public static string IconExclamation_circle = (char)0xE944 + "";

        public static string IconExit = (char)0xE945 + "";

        public static string IconExpand = (char)0xE946 + "";

        public static string IconExpand_circle = (char)0xE947 + "";

        public static string IconFeedback = (char)0xE948 + "";

        public static string IconFloor_mop = (char)0xE949 + "";

        public static string IconForward = (char)0xE94A + "";

        public static string IconFridge = (char)0xE94B + "";

        public static string IconGlobe = (char)0xE94C + "";

        public static string IconHeart = (char)0xE94D + "";

        public static string IconHelp = (char)0xE94E + "";

        public static string IconHistory = (char)0xE94F + "";

        public static string IconHouse = (char)0xE950 + "";

        public static string IconHouse_alt = (char)0xE951 + "";

        public static string IconImage = (char)0xE952 + "";

        public static string IconInformation = (char)0xE953 + "";

        public static string IconInformation_circle = (char)0xE954 + "";

        public static string IconKeyboard = (char)0xE955 + "";

        public static string IconLetter = (char)0xE956 + "";

        public static string IconLight_panel_switch = (char)0xE957 + "";

        public static string IconLine_chart_square = (char)0xE958 + "";

        public static string IconLinen_cart = (char)0xE959 + "";

        public static string IconLiquid = (char)0xE95A + "";

        public static string IconList = (char)0xE95B + "";

        public static string IconList_added = (char)0xE95C + "";

        public static string IconList_alt = (char)0xE95D + "";

        public static string IconList_alt_circle = (char)0xE95E + "";

        public static string IconList_circle = (char)0xE95F + "";

        public static string IconLoad_cart = (char)0xE960 + "";

        /// <summary>
        /// The location glyphs run from 0xE961 for IconLocation to 0xE967 for IconLocation_site,
        /// seven code points in a row.
        /// </summary>
        public static string IconLocation = (char)0xE961 + "";

        public static string IconLocation_area = (char)0xE962 + "";

        public static string IconLocation_building = (char)0xE963 + "";

        public static string IconLocation_floor = (char)0xE964 + "";

        public static string IconLocation_place = (char)0xE965 + "";

        public static string IconLocation_room = (char)0xE966 + "";

        public static string IconLocation_site = (char)0xE967 + "";

        public static string IconMagnifier = (char)0xE968 + "";

        public static string IconMinus = (char)0xE969 + "";

        public static string IconMinus_circle = (char)0xE96A + "";

        public static string IconMop_with_bucket = (char)0xE96B + "";

        public static string IconMore_vertical = (char)0xE96C + "";

        public static string IconNodes = (char)0xE96D + "";

        public static string IconNote = (char)0xE96E + "";

        public static string IconPainting = (char)0xE96F + "";

        public static string IconPen = (char)0xE970 + "";

        public static string IconPeople = (char)0xE971 + "";

        public static string IconPerson = (char)0xE972 + "";

        public static string IconPerson_connected = (char)0xE973 + "";

        public static string IconPie_chart = (char)0xE974 + "";

        public static string IconPlus = (char)0xE975 + "";

        public static string IconPlus_circle = (char)0xE976 + "";

        public static string IconPower_supply_panel = (char)0xE977 + "";

        public static string IconQuality_improvement = (char)0xE978 + "";

        public static string IconQuestion = (char)0xE979 + "";

        public static string IconQuestion_circle = (char)0xE97A + "";

        /// <summary>
        /// IconQuickTask at 0xE97B and IconSkippedTask at 0xE98A break the underscore naming style
        /// of their neighbours, but the numbering does not skip, because names and values are
        /// independent of each other.
        /// </summary>
        public static string IconQuickTask = (char)0xE97B + "";

        public static string IconRefresh = (char)0xE97C + "";

        public static string IconRemote_control = (char)0xE97D + "";

        public static string IconRoll = (char)0xE97E + "";

        public static string IconScrubber = (char)0xE97F + "";

        public static string IconSend = (char)0xE980 + "";

        public static string IconSentiment_dissatisfied = (char)0xE981 + "";

        public static string IconSentiment_satisfied = (char)0xE982 + "";

        public static string IconSentiment_very_dissatisfied = (char)0xE983 + "";

        public static string IconSentiment_very_satisfied = (char)0xE984 + "";

        public static string IconShare = (char)0xE985 + "";

        public static string IconShelf = (char)0xE986 + "";

        public static string IconShower = (char)0xE987 + "";

        public static string IconSink = (char)0xE988 + "";

        public static string IconSkip = (char)0xE989 + "";

        public static string IconSkippedTask = (char)0xE98A + "";

        public static string IconSmart_phone = (char)0xE98B + "";

        public static string IconSpeedometer = (char)0xE98C + "";

        public static string IconStar = (char)0xE98D + "";

        public static string IconStretcher = (char)0xE98E + "";

        public static string IconTable = (char)0xE98F + "";

        public static string IconThumb_up = (char)0xE990 + "";

        public static string IconTiles = (char)0xE991 + "";

        public static string IconTodo = (char)0xE992 + "";

        public static string IconTodo_alt = (char)0xE993 + "";

        public static string IconTodo_alt_checked = (char)0xE994 + "";

        public static string IconToilet = (char)0xE995 + "";

        /// <summary>
        /// Alphabetical order breaks here, between IconToilet at 0xE995 and IconTrash_bin at
        /// 0xE998, while the numbers stay consecutive, which shows the values track font order
        /// rather than name order.
        /// </summary>
        public static string IconQuadatro_logo = (char)0xE996 + "";

        public static string IconQuadatroLogoOriginal = (char)0xE997 + "";

        public static string IconTrash_bin = (char)0xE998 + "";

        public static string IconTv = (char)0xE999 + "";

        public static string IconTv_with_remote_control = (char)0xE99A + "";

        public static string IconUrinal = (char)0xE99B + "";

        public static string IconVacuum = (char)0xE99C + "";

        /// <summary>
        /// Every value here fits in one UTF-16 char; a glyph above 0xFFFF could not be written this
        /// way, because casting such a constant to char is a compile-time error in C#.
        /// </summary>
        public static string IconWarning = (char)0xE99D + "";

        public static string IconWater = (char)0xE99E + "";

        public static string IconWhiteboard = (char)0xE99F + "";

        public static string IconWindow_frame = (char)0xE9A0 + "";

        public static string IconWindow_handle = (char)0xE9A1 + "";

        public static string IconWipe = (char)0xE9A2 + "";

        /// <summary>
        /// IconWorld at 0xE9A3 is the last value: 0xE9A3 minus 0xE900 is 163, so the type exposes
        /// 164 glyphs, and the next free code point after this run is 0xE9A4.
        /// </summary>
        public static string IconWorld = (char)0xE9A3 + "";
    }
}
