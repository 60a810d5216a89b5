/*
 * UI message categories, a touch state and a colour code, each numbered from 0, so an unset field
 * reads as Default, None or Black.
 */
namespace Belvitec.Library
{
    public enum UiType
    {
        Default = 0,
        Mode = 1,
        Status = 2,
        Message = 3,
        Progress = 4,
        Notice = 5,
        Detail = 6,
        Log = 7,
    }

    public enum TouchStatus
    {
        None = 0,
        Up = 1
    }

    public enum UiCode
    {
        Black = 0,
        Red = 1,
        Green = 2,
        LightSeaGreen = 3,
        SkyBlue = 4,
        Blue = 5
    }
}
