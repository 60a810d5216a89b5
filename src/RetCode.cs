/*
 * Result codes marked [Flags], yet most values are consecutive numbers rather than single bits, so
 * combining them can produce another named code: ReadError | WriteError equals Failure (0x3).
 */
using System;

namespace Belvitec.Library
{
    [Flags]
    public enum RetCode
    {
        Success = 0x0,			    // 0
        ReadError = 0x1,		    // 1
        WriteError = 0x2,		    // 2
		Failure = 0x3,
        TimeOut = 0x4,
        NoData = 0x5,
        NotConnected = 0x06,
        WrongValue = 0x07,
        Busy = 0x0008,
        NotFound = 0x0009,
        SharingViolationError = 0x10,
        NoResponse = 0x11,
        UserCancelled = 0x12,
        CheckSumError = 0x13,
		InitFail = 0x14,
		SetupFail = 0x15,
		ProgramFail = 0x16,
		Pending = 0x17,
		InProgress = 0x18,
		LockFail = 0x19,
        PktSyncError = 0x20,

        Ready = 0xFF,		        // 255
    }
}
