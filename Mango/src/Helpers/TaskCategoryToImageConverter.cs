/*
 * Maps a TaskCategoryType binding value to the matching Icons member, with one case per category,
 * so task views can show a picture for each category. A null value, a value that is not a
 * TaskCategoryType, or a category with no case gives an empty string, and so does any exception
 * during the lookup. Adding a category means adding both an enum member and a case here; otherwise
 * that category shows no icon.
 */
using System;
using System.Globalization;
using Mango.Assets;
using Mango.Models;
using Xamarin.Forms;

namespace Mango.Helpers
{
    class TaskCategoryToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The as-cast gives null for null or for any object that is not a boxed
                // TaskCategoryType, and null falls to the default branch.
                switch (value as TaskCategoryType?)
                {
                    // Category names and icon names do not always match, so each pairing is
                    // written out explicitly rather than derived from the enum name.
                    case TaskCategoryType.AshTray:
                        return Icons.IconEmpty_ash_tray;
                    case TaskCategoryType.Bed:
                        return Icons.IconBed;
                    case TaskCategoryType.BedsideTable:
                        return Icons.IconBedside_table;
                    case TaskCategoryType.Bin:
                        return Icons.IconEmpty_trash_bin;
                    // The dispenser categories (centre feed, hand towel, table, roll and skincare)
                    // each map to their own Dispenser_ icon, so no two of them share a picture.
                    case TaskCategoryType.CentreFeed:
                        return Icons.IconDispenser_centrefeed;
                    case TaskCategoryType.CleaningMachine:
                        return Icons.IconScrubber;
                    case TaskCategoryType.CoffeeMachine:
                        return Icons.IconCoffee_maker;
                    case TaskCategoryType.DischargeCleaning:
                        return Icons.IconCleaning_cart_plus;
                    case TaskCategoryType.Dishwasher:
                        return Icons.IconEmpty_dishwasher;
                    case TaskCategoryType.DoorFrame:
                        return Icons.IconDust_door;
                    case TaskCategoryType.DoorHandle:
                        return Icons.IconDoor_handle;
                    case TaskCategoryType.DryMop:
                        return Icons.IconFloor_mop;
                    case TaskCategoryType.Fridge:
                        return Icons.IconFridge;
                    case TaskCategoryType.HandTowelDispenser:
                        return Icons.IconDispenser_hand_towel;
                    case TaskCategoryType.InfectiousCleaning:
                        return Icons.IconCleaning_cart_alert;
                    case TaskCategoryType.Keyboard:
                        return Icons.IconKeyboard;
                    case TaskCategoryType.LightPanelSwitch:
                        return Icons.IconLight_panel_switch;
                    case TaskCategoryType.LinenCart:
                        return Icons.IconLinen_cart;
                    case TaskCategoryType.Mirror:
                        return Icons.IconBathroom_mirror;
                    case TaskCategoryType.MopFloors:
                        return Icons.IconMop_with_bucket;
                    case TaskCategoryType.NapkinDispenser:
                        return Icons.IconDispenser_table;
                    case TaskCategoryType.Other:
                        return Icons.IconCleaning_cart;
                    case TaskCategoryType.PatientCall:
                        return Icons.IconEmergency_button;
                    case TaskCategoryType.PictureFrame:
                        return Icons.IconPainting;
                    case TaskCategoryType.PowerSupplyPanel:
                        return Icons.IconPower_supply_panel;
                    case TaskCategoryType.QualityAssessment:
                        return Icons.IconQuality_improvement;
                    case TaskCategoryType.RemoteControl:
                        return Icons.IconRemote_control;
                    // Roll and DispenserRoll are separate categories with separate icons, as are
                    // Table and DispenserTable and Tv and TvWithRemoteControl.
                    case TaskCategoryType.Roll:
                        return Icons.IconRoll;
                    case TaskCategoryType.RollDispenser:
                        return Icons.IconDispenser_roll;
                    case TaskCategoryType.Seating:
                        return Icons.IconArmchair;
                    case TaskCategoryType.Shelf:
                        return Icons.IconShelf;
                    case TaskCategoryType.Shower:
                        return Icons.IconShower;
                    case TaskCategoryType.Sink:
                        return Icons.IconSink;
                    case TaskCategoryType.SkinCareDispenser:
                        return Icons.IconDispenser_skincare;
                    case TaskCategoryType.SmartPhone:
                        return Icons.IconSmart_phone;
                    // Soap maps to IconBubbles, whose name shares no word with the category, so a
                    // search for a soap icon will not find this case.
                    case TaskCategoryType.Soap:
                        return Icons.IconBubbles;
                    case TaskCategoryType.Stretcher:
                        return Icons.IconStretcher;
                    case TaskCategoryType.Table:
                        return Icons.IconTable;
                    case TaskCategoryType.Tiles:
                        return Icons.IconTiles;
                    case TaskCategoryType.Toilet:
                        return Icons.IconToilet;
                    case TaskCategoryType.Tv:
                        return Icons.IconTv;
                    case TaskCategoryType.TvAndRemoteControl:
                        return Icons.IconTv_with_remote_control;
                    case TaskCategoryType.Urinal:
                        return Icons.IconUrinal;
                    case TaskCategoryType.Vacuum:
                        return Icons.IconVacuum;
                    // Wall and Window map to icons with the Clean_ prefix, while WindowFrame and
                    // WindowHandle below use icons without it.
                    case TaskCategoryType.Wall:
                        return Icons.IconClean_wall;
                    case TaskCategoryType.WallShelf:
                        return Icons.IconBook_shelf;
                    case TaskCategoryType.WhiteBoard:
                        return Icons.IconWhiteboard;
                    case TaskCategoryType.Window:
                        return Icons.IconClean_window;
                    case TaskCategoryType.WindowFrame:
                        return Icons.IconWindow_frame;
                    case TaskCategoryType.WindowHandle:
                        return Icons.IconWindow_handle;
                    case TaskCategoryType.Wipe:
                        return Icons.IconWipe;
                    // Reached for null, for values that are not categories, and for any
                    // TaskCategoryType value without a case, such as a number cast to the enum
                    // outside its named members.
                    default:
                        return string.Empty;
                }
            }
            catch
            {
                // The catch returns the same empty string as the default branch, so the image
                // binding sees one fallback whatever went wrong.
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter, because converting back always throws.
            throw new NotImplementedException();
        }
    }
}
