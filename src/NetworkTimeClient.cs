/*
 * Delegate taking a nullable DateTime, so a handler can be given no time (null).
 */
using System;

public delegate void NetworkTimeAction(DateTime? datetime);
