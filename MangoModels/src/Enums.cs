/*
 * Members take implicit integer values from zero in declaration order, so inserting or reordering
 * members changes any value stored or sent as a number. These enums are the fixed sets of values
 * the models use to classify contacts, devices, plan lists, skip reasons, status colours and task
 * categories.
 */
namespace Mango.Models
{
    public enum ContactType
    {
        User,
        Team,
        None,
    }

    public enum DeviceType
    {
        ToiletPaper,
        Skincare,
        HandTowel,
        Bin,
        People,
        Feedback,
    }

    public enum PlanListType
    {
        Active,
        NotStarted,
        RecentSeparator,
        RecentlyCompleted,
    }

    public enum SkippedTaskReason
    {
        EquipmentMissingFailing,
        LocationLocked,
        OutOfTime,
        Other,
    }

    /// <summary>
    /// Normal and None are separate members, so a caller can distinguish "no alert" from "no status
    /// at all".
    /// </summary>
    public enum StatusColorType
    {
        Normal,
        Green,
        Yellow,
        Red,
        None,
    }

    /// <summary>
    /// Kept in alphabetical order, so a new category placed alphabetically shifts the numeric value
    /// of every member after it.
    /// </summary>
    public enum TaskCategoryType
    {
        AshTray,
        Bed,
        BedsideTable,
        Bin,
        CentreFeed,
        CleaningMachine,
        CoffeeMachine,
        DischargeCleaning,
        Dishwasher,
        DoorFrame,
        DoorHandle,
        DryMop,
        Fridge,
        HandTowelDispenser,
        InfectiousCleaning,
        Keyboard,
        LightPanelSwitch,
        LinenCart,
        Mirror,
        MopFloors,
        NapkinDispenser,
        Other,
        PatientCall,
        PictureFrame,
        PowerSupplyPanel,
        QualityAssessment,
        RemoteControl,
        Roll,
        RollDispenser,
        Seating,
        Shelf,
        Shower,
        Sink,
        SkinCareDispenser,
        SmartPhone,
        Soap,
        Stretcher,
        Table,
        Tiles,
        Toilet,
        Tv,
        TvAndRemoteControl,
        Urinal,
        Vacuum,
        Wall,
        WallShelf,
        WhiteBoard,
        Window,
        WindowFrame,
        WindowHandle,
        Wipe,
    }
}
