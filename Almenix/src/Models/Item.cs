/*
 * Plain data for one bar or menu entry. ItemType selects what a tap does in
 * MainViewModel.SelectItem. The glyph fields feed ItemViewModel.Glyph, the margins become a
 * Thickness, and the ShotAndSend fields configure the photo-by-e-mail pages. CropShapeType is the
 * shape handed to IImageCropperService.
 */
namespace Almenix.Models
{
    public enum ItemType
    {
        Home,
        Link,
        Call,
        Share,
        RoutePlanner,
        Visibility,
        Theme,
        /// <summary>
        /// SocialMedia, like Home and Link, is a selectable tab whose content MainPage shows.
        /// </summary>
        SocialMedia,
        Facebook,
        Twitter,
        Instagram,
        LinkedIn,
        Xing,
        /// <summary>
        /// An Expanding item opens an ActionSheetPage bound to its view model.
        /// </summary>
        Expanding,
        /// <summary>
        /// An App item, like Facebook, is opened by launching its Url, not through ISocialService.
        /// </summary>
        App,
    }

    public enum CropShapeType
    {
        Rectangle,
        Oval,
    }

    public class Item
    {
        #region Properties

        public ItemType ItemType { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string Username { get; set; }
        public string GlyphOff { get; set; }
        public string GlyphOn { get; set; }
        public string GlyphDisabledOff { get; set; }
        public bool IsToggleable { get; set; }
        public bool IsHome { get; set; }
        public string NotificationKey { get; set; }
        public double MarginLeft { get; set; }
        public double MarginTop { get; set; }
        public double MarginRight { get; set; }
        public double MarginBottom { get; set; }
        public string ShotAndSendName { get; set; }
        public string ShotAndSendGlyph { get; set; }
        public string ShotAndSendMotivationText { get; set; }
        public string ShotAndSendRequest { get; set; }
        public string ShotAndSendEmailAddress { get; set; }
        public string ShotAndSendEmailTitle { get; set; }
        public string ShotAndSendEncryptionWarningTitle { get; set; }
        public string ShotAndSendEncryptionWarningText { get; set; }
        public string ShotAndSendEncryptionWarningDoNotShow { get; set; }
        public string ShotAndSendEncryptionWarningOk { get; set; }
        public double ShotAndSendDestinationLatitude { get; set; }
        public double ShotAndSendDestinationLongitude { get; set; }
        public bool ShotAndSendUseRemoteRecipients { get; set; }

        #endregion
    }
}
