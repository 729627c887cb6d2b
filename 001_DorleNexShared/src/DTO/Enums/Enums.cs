namespace DorleNex.Shared.DTO.Enums
{
    // Stored as an int string in the key store; Live is the default.
    public enum OperationMode { Live, PreProd, Demo, Staging }

    // A new ActionResult is OK; the Android app names it NoError.
    public enum ErrorCode { OK, Error, NoError = OK }

    // The page sends alertType 0-3.
    public enum NativeAlertType { Alert, ConfirmationDialog, CapturePlainText, CaptureSecretText, Information }

    /// <summary>
    /// Several enums here give one value two names. ToString on such a value may return either
    /// name, so compare values, not strings.
    /// </summary>
    public enum MenuVisibility { Open, Closed }

    // Only Files lists files; the browser's SAVE button asks for Single where the dialogs pass Folders.
    public enum FileSelectionMode { Files, Folders, Single = Folders }

    // The standard browser has Default, its action popup asks for Browse; the file dialog sets ModalBrowser
    // where the browser's save and select branches ask for Save.
    public enum FileBrowserMode { Default, Browse = Default, Save, ModalBrowser = Save }

    // The Android app names a directory Folder (and FOLDER).
    public enum FSType { File, Directory, Folder = Directory, FOLDER = Directory }

    // The names hold the page's tokens camera, library and files.
    public enum ImageSources { Camera, Library, Files }

    /// <summary>
    /// None is 0, so an unset field means no resizing.
    /// </summary>
    public enum ImageResizeMode { None, FixedDimensions, ScaleWidth, ScaleHeight, ScaleLongestSide }

    // The Android app names JPEG JPG.
    public enum ImageConversionOutputFormat { PNG, JPEG, JPG = JPEG }

    // The Android app names a phone Handset.
    public enum DeviceType { Phone, Tablet, Desktop, Handset = Phone }

    // The grouping option stores 0 for "Application" and 1 for "Feature Group"; a user without one has None.
    public enum MenuGroupIngType { Application, Group, None = Application }

    /// <summary>
    /// Login is 0, the value of an unset field.
    /// </summary>
    public enum LoginFormMode { Login, UserVerify }

    public enum EntryAlertMode { SingleText }

    public enum OptionMode { Flag, MultipleChoice }
}
