namespace DorleNex.Shared.DTO.Enums
{
    // Stored as an int string in the key store; Live is the default.
    public enum OperationMode { Live, PreProd, Demo, Staging }

    // A new ActionResult is OK; the Android app names it NoError.
    public enum ErrorCode { OK, Error, NoError = OK }

    // The page sends alertType 0-3.
    public enum NativeAlertType { Alert, ConfirmationDialog, CapturePlainText, CaptureSecretText, Information }

    public enum MenuVisibility { Open, Closed }

    // The Android app's file dialog picks one folder (SAVE) in Single mode, which 001 names Folders.
    public enum FileSelectionMode { Files, Folders, Single = Folders }

    // The file dialog (ModalBrowser) is the browser's Save mode: a tapped file or the SAVE button completes it.
    public enum FileBrowserMode { Default, Browse, Save, ModalBrowser = Save }

    // The Android app names a directory Folder (and FOLDER).
    public enum FSType { File, Directory, Folder = Directory, FOLDER = Directory }

    // The names hold the page's tokens camera, library and files.
    public enum ImageSources { Camera, Library, Files }

    public enum ImageResizeMode { None, FixedDimensions, ScaleWidth, ScaleHeight, ScaleLongestSide }

    // The Android app names JPEG JPG.
    public enum ImageConversionOutputFormat { PNG, JPEG, JPG = JPEG }

    // The Android app names a phone Handset.
    public enum DeviceType { Phone, Tablet, Desktop, Handset = Phone }

    // The grouping option stores 0 for "Application" and 1 for "Feature Group"; a user without one has None.
    public enum MenuGroupIngType { Application, Group, None = Application }

    public enum LoginFormMode { Login, UserVerify }

    public enum EntryAlertMode { SingleText }

    public enum OptionMode { Flag, MultipleChoice }
}
