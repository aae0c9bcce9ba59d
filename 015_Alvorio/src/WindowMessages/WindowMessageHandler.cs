/*
 * Defines a callback type that takes an int message value and an IntPtr argument and returns
 * nothing.
 */
using System;
namespace WindowMessages
{
	internal delegate void WindowMessageHandler(int wXceedMessage, IntPtr lParam);
}
