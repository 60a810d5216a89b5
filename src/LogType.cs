/*
 * Defines severity and kind enums for log entries. In LogLevel a smaller number means more severe,
 * and Logger filters keep levels at or below the one requested, so All (255) admits every level.
 */
namespace Belvitec.Library
{
    public enum LogLevel : byte
    {
        Fatal = 0,
        Critical = 1,
        Error = 2,
        Warning = 3,
        Result = 4,
        Info = 5,
		Debug = 6,	
        Trace = 7,
        UsbData = 8,
        Data = 9,
        DataIn = 10,
        DataOut = 11,
        
        All = 255
    }

    public enum LogLevels
    {
		Emergency = 0,
		Alert = 1,
		Critical = 2,
		Error = 3,
		Warning = 4,
		Notice = 5,
		Info = 6,
		Debug = 7,
        LowLevel = 8,
        Data = 9
    }

    public enum LogMode : byte
    {
        Trace = 0,
        Result = 1,
        Message = 2,
        Capture = 3
    }
}
