/*
 * Holds the page's static shared state and builds the row template for the chat list. viewModel
 * and cts are static, so every instance of this page shares one chat list and one speech
 * cancellation source. Each chat row is a three-column grid of avatar, message label and translate
 * button, all bound to properties of that row's chat item.
 */
using GALLANEX.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FFImageLoading.Forms;
using Plugin.SimpleAudioPlayer;
using Plugin.InAppBilling;
using GALLANEX.Models;
using System.Threading;
using Xamarin.Essentials;
using Plugin.AudioRecorder;
using GALLANEX.Helpers;
using Plugin.MtAdmob;
using Plugin.StoreReview;
using Plugin.LocalNotification;
using AbsoluteLayout = Xamarin.Forms.AbsoluteLayout;
using Point = Xamarin.Forms.Point;
using Label = Xamarin.Forms.Label;
using Grid = Xamarin.Forms.Grid;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace GALLANEX.Views
{
    public partial class GALLANEXChatList : ContentPage
    {
        /// <summary>
        /// Static, so the conversation outlives any one page instance and is shared by all of them.
        /// </summary>
        public static GALLANEXChatListViewModel viewModel = new GALLANEXChatListViewModel();
        /// <summary>
        /// Replaced rather than reset when new speech starts; SpeakNowOfHELP keeps its own instance
        /// and stops once this field refers to another.
        /// </summary>
        public static CancellationTokenSource cts = new CancellationTokenSource();

        public static bool isJustOpen = true;
        public static bool IsReopen = false;

        /// <summary>
        /// The factory runs for each realised row, giving each row its own grid, image, label and
        /// button, each bound against that row's chat item.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {

                Grid MyGrid = new Grid
                {
                    RowDefinitions =
                    {
                       new RowDefinition{ Height= (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")},
                    },
                    ColumnDefinitions =
                    {
                       new ColumnDefinition{ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")},
                       new ColumnDefinition{ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")},
                       new ColumnDefinition{ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")},
                    }
                };

                CachedImage cachedImage = new CachedImage()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 10, 10, 10),
                    HeightRequest = 50,
                    Aspect = Aspect.AspectFill
                };
                Grid.SetRow(cachedImage, 0);
                Grid.SetColumn(cachedImage, 0);

                // The avatar image is bound to the chat item's Image property.
                cachedImage.SetBinding(CachedImage.SourceProperty, "Image");
                MyGrid.Children.Add(cachedImage);

                Label lblContent = new Label
                {
                    TextColor = Color.Black,
                    Padding = new Thickness(15),
                    Margin = new Thickness(0, 10, 0, 10),
                    FontAttributes = FontAttributes.None,
                    FontSize = 15
                };
                Grid.SetRow(lblContent, 0);
                Grid.SetColumn(lblContent, 1);
                // The label spans the middle and right columns, so the translate button in the
                // right column overlaps the label's end instead of taking width from it.
                Grid.SetColumnSpan(lblContent, 2);

                lblContent.SetBinding(Label.BackgroundColorProperty, "BGColor");
                lblContent.SetBinding(Label.HorizontalOptionsProperty, "HorizontalOptions");
                // Placement and text alignment both read the item's HorizontalOptions property, so
                // one value sets where the message sits and how its text lines up.
                lblContent.SetBinding(Label.HorizontalTextAlignmentProperty, "HorizontalOptions");
                lblContent.SetBinding(Label.TextProperty, "Content");
                lblContent.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start");
                MyGrid.Children.Add(lblContent);


                var btn = new ImageButton()
                {
                    Margin = 10,
                    Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("TranslateIcon.png"),
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetRow(btn, 0);
                Grid.SetColumn(btn, 2);
                // The handler casts the button's BindingContext to GALLANEXChatItem, so the list's
                // items must be of that type.
                btn.Clicked += TranslateChatItem_Clicked;
                MyGrid.Children.Add(btn);

                var MyCell = new ViewCell
                {
                    View = MyGrid
                };

                // A fresh name scope per cell lets every row register the same name without a
                // duplicate-name clash.
                NameScope.SetNameScope(MyCell, new NameScope());
                NameScope.GetNameScope(MyCell).RegisterName("TranslateChatItem", btn);
                btn.StyleId = btn.StyleId ?? "TranslateChatItem";

                return MyCell;
            });

        }
    }
}
