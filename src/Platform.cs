/*
 * Flag set of platforms in which each member is a single bit, so values combine with |. Unknown is
 * 0.
 */
using System;

[Flags]
public enum Platform
{
    Unknown = 0,
    iOS = 1,
    WinRT = 32,
    WP8 = 64,
    Metro = 128,
    Android = 1024,
    Google = 2048,
    Amazon = 4096,
    ChinaTelecom = 1048576,
    ChinaMobile = 2097152,
    ChinaUnicom = 4194304,
    MultipleMix = 8388608
}
