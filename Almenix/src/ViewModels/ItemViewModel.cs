/*
 * Wraps an Item for binding. Most properties read and write straight through to the model, while
 * selection and disabled state live only here. Glyph is computed, so every setter that can change
 * it also raises a change for Glyph. Items holds child view models, which an Expanding item's
 * sheet lists.
 */
using System.Collections.ObjectModel;
using Almenix.Foundation;
using Almenix.Models;
using Xamarin.Forms;

namespace Almenix.ViewModels
{
    public class ItemViewModel : ViewModel
    {
        #region Private Fields

        bool _isSelected;
        bool _isDisabled;

        #endregion

        #region Constructors

        public ItemViewModel(Item item)
        {
            Item = item;
        }

        #endregion

        #region Properties

        public Item Item { get; }

        public ObservableCollection<ItemViewModel> Items { get; } = new ObservableCollection<ItemViewModel>();

        /// <summary>
        /// These pass-through setters change the Item but raise no PropertyChanged, so bound views
        /// do not refresh from them.
        /// </summary>
        public ItemType ItemType { get => Item.ItemType; set => Item.ItemType = value; }
        public string Name { get => Item.Name; set => Item.Name = value; }
        public string Url { get => Item.Url; set => Item.Url = value; }
        public string Username { get => Item.Username; set => Item.Username = value; }

        public string GlyphOff
        {
            get => Item.GlyphOff;
            set
            {
                Item.GlyphOff = value;
                OnPropertyChanged(nameof(Glyph));
            }
        }

        public string NotificationKey => Item.NotificationKey;

        /// <summary>
        /// A new Thickness is built on every read from the four margin fields. For example, 4, 0,
        /// 4, 0 gives 4 on the left and right.
        /// </summary>
        public Thickness Margin => new Thickness(Item.MarginLeft, Item.MarginTop, Item.MarginRight, Item.MarginBottom);

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (SetProperty(ref _isSelected, value))
                    OnPropertyChanged(nameof(Glyph));
            }
        }

        public bool IsDisabled
        {
            get => _isDisabled;
            set
            {
                if (SetProperty(ref _isDisabled, value))
                    OnPropertyChanged(nameof(Glyph));
            }
        }

        /// <summary>
        /// GlyphDisabledOff while disabled, GlyphOn while a toggleable item is selected, else GlyphOff.
        /// </summary>
        public string Glyph
        {
            get
            {
                // Disabled wins over selected: a disabled, selected, toggleable item shows
                // GlyphDisabledOff. When GlyphDisabledOff is null, it falls through to the
                // selection rule.
                if (IsDisabled && Item.GlyphDisabledOff != null)
                    return Item.GlyphDisabledOff;

                return IsSelected && Item.IsToggleable && Item.GlyphOn != null ? Item.GlyphOn : GlyphOff;
            }
        }

        #endregion
    }
}
