/*
 * Event signatures: most pass the sender with an AlertResult, a value, or a file path and name;
 * ErrorsFoundHandler passes nothing.
 */
using System;
using DorleNex.Shared.DTO.UI;

namespace DorleNex.Shared.Delegates
{
    public delegate void AMFAlertEventHandler(object sender, AlertResult result);

    public delegate void AMFEventHandler(object sender, EventArgs args, object value);

    public delegate void FileSelectionCompletedEvent(object sender, string filePath, string selectedFileName);

    public delegate void ErrorsFoundHandler();
}
