/*
 * Builds the practice page's view tree in code: a three-row grid whose 280-unit top row stacks the
 * media element, character image and corner button grids, whose Auto row holds the hint and record
 * bar, and whose star row holds the chat list and reference panel in one cell.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;

namespace GALLANEX.Views
{
    public partial class GALLANEXChatList : ContentPage
    {
        Grid MyLayOut;
        Xamarin.CommunityToolkit.UI.Views.MediaElement MediaPlay;
        CachedImage ImageNhanVat;
        ImageButton butChangeTopic;
        ImageButton butShowChangeLevel;
        ImageButton butShowSubtitle;
        ImageButton butUpgrade;
        ImageButton butShare;
        ListView ListViewChat;
        Grid StackSample;
        Label labSampleTitle;
        ImageButton SoundReference;
        ImageButton butHelpReference;
        Label labSampleContent;
        TapGestureRecognizer TapGestureRecognizer1;
        BoxView BoxHideAllRecord;
        Editor txtQuestion;
        Switch butAuto;
        Label labAuto;
        BoxView BoxHideAllRecord2;
        ImageButton butAskTalkTip;
        ImageButton butRecord;
        Label labHintTitle;
        Label labHint;
        ImageButton butSoundHint;
        ImageButton butTranslateHint;
        BoxView BoxHideAllTranslate;
        ImageButton ButRepeat;
        BoxView BoxHideAllTranslate2;
        ImageButton butTranslateTip;
        ImageButton butTranslate;
        ActivityIndicator IndicatorList;
        Image ImageAddXP;

        /// <summary>
        /// Every field is created here, so this must run before any handler uses them; later
        /// Children.Add calls draw over earlier ones, which puts ImageAddXP on top.
        /// </summary>
        private void InitializeComponent()
        {
            MyLayOut = new Grid();
            MediaPlay = new Xamarin.CommunityToolkit.UI.Views.MediaElement();
            ImageNhanVat = new CachedImage();
            butChangeTopic = new ImageButton();
            butShowChangeLevel = new ImageButton();
            butShowSubtitle = new ImageButton();
            butUpgrade = new ImageButton();
            butShare = new ImageButton();
            ListViewChat = new ListView();
            StackSample = new Grid();
            labSampleTitle = new Label();
            SoundReference = new ImageButton();
            butHelpReference = new ImageButton();
            labSampleContent = new Label();
            TapGestureRecognizer1 = new TapGestureRecognizer();
            BoxHideAllRecord = new BoxView();
            txtQuestion = new Editor();
            butAuto = new Switch();
            labAuto = new Label();
            BoxHideAllRecord2 = new BoxView();
            butAskTalkTip = new ImageButton();
            butRecord = new ImageButton();
            labHintTitle = new Label();
            labHint = new Label();
            butSoundHint = new ImageButton();
            butTranslateHint = new ImageButton();
            BoxHideAllTranslate = new BoxView();
            ButRepeat = new ImageButton();
            BoxHideAllTranslate2 = new BoxView();
            butTranslateTip = new ImageButton();
            butTranslate = new ImageButton();
            IndicatorList = new ActivityIndicator();
            ImageAddXP = new Image();

            NavigationPage.SetHasNavigationBar(this, true);
            this.Title = "PRACTICE";
            this.IconImageSource = "SpeakingIcon.png";
            MyLayOut.BackgroundColor = Color.White;
            MyLayOut.Margin = new Thickness(0);
            MyLayOut.Padding = new Thickness(0);
            MyLayOut.RowDefinitions.Add(new RowDefinition { Height = new GridLength(280) });
            MyLayOut.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MyLayOut.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            MyLayOut.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            MyLayOut.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            
            MediaPlay.HeightRequest = 280;
            MediaPlay.Opacity = 1;
            MediaPlay.Background = (Brush)new BrushTypeConverter().ConvertFromInvariantString("White");
            Grid.SetRow(MediaPlay, 0);
            Grid.SetColumn(MediaPlay, 0);
            Grid.SetColumnSpan(MediaPlay, 2);
            MediaPlay.ShowsPlaybackControls = false;
            MediaPlay.HorizontalOptions = LayoutOptions.Fill;
            MediaPlay.VerticalOptions = LayoutOptions.Start;
            MediaPlay.Aspect = Aspect.AspectFill;
            MediaPlay.InputTransparent = false;
            MediaPlay.IsEnabled = false;
            MediaPlay.AutoPlay = false;
            MediaPlay.BackgroundColor = Color.Black;
            MediaPlay.IsLooping = true;
            MyLayOut.Children.Add(MediaPlay,0,0);
           
            Grid gridImage = new Grid {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(gridImage, 0);
            Grid.SetColumn(gridImage, 0);
            Grid.SetColumnSpan(gridImage, 2);
            gridImage.BackgroundColor = Color.Transparent;
            gridImage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridImage.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridImage.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ImageNhanVat.Aspect = Aspect.AspectFit;
            Grid.SetRow(ImageNhanVat, 0);
            Grid.SetColumn(ImageNhanVat, 1);
            ImageNhanVat.HorizontalOptions = LayoutOptions.End;
            ImageNhanVat.VerticalOptions = LayoutOptions.End;
            ImageNhanVat.HeightRequest = 117;
            ImageNhanVat.WidthRequest = 100;
            gridImage.Children.Add(ImageNhanVat);
            MyLayOut.Children.Add(gridImage,0,0);

            Grid gridButton = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(gridButton, 0);
            Grid.SetColumn(gridButton, 0);
            Grid.SetColumnSpan(gridButton, 2);
            gridButton.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            gridButton.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            gridButton.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            gridButton.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            gridButton.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridButton.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Grid.SetRow(butChangeTopic, 1);
            Grid.SetColumn(butChangeTopic, 1);
            butChangeTopic.HeightRequest = 40;
            butChangeTopic.BackgroundColor = Color.Transparent;
            butChangeTopic.Source = "changeTopic.png";
            butChangeTopic.HorizontalOptions = LayoutOptions.End;
            butChangeTopic.VerticalOptions = LayoutOptions.End;
            butChangeTopic.Clicked += butChangeTopic_Clicked;
            gridButton.Children.Add(butChangeTopic);

            Grid.SetRow(butShowChangeLevel, 2);
            Grid.SetColumn(butShowChangeLevel, 1);
            butShowChangeLevel.HeightRequest = 40;
            butShowChangeLevel.BackgroundColor = Color.Transparent;
            butShowChangeLevel.Source = "Changelevel.png";
            butShowChangeLevel.HorizontalOptions = LayoutOptions.End;
            butShowChangeLevel.VerticalOptions = LayoutOptions.End;
            butShowChangeLevel.Clicked += butShowChangeLevel_Clicked;
            gridButton.Children.Add(butShowChangeLevel);

            Grid.SetRow(butShowSubtitle, 3);
            Grid.SetColumn(butShowSubtitle, 1);
            butShowSubtitle.HeightRequest = 40;
            butShowSubtitle.BackgroundColor = Color.Transparent;
            butShowSubtitle.Source = "subtitle.png";
            butShowSubtitle.HorizontalOptions = LayoutOptions.End;
            butShowSubtitle.VerticalOptions = LayoutOptions.End;
            butShowSubtitle.Clicked += butShowSubtitle_Clicked;
            gridButton.Children.Add(butShowSubtitle);
            gridButton.Children.Add(butConfigure = NewButton("menu2.png", butConfigure_Clicked), 1, 0);
            MyLayOut.Children.Add(gridButton);

            Grid gridSetting = new Grid
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(gridSetting, 0);
            Grid.SetColumn(gridSetting, 0);
            Grid.SetColumnSpan(gridSetting, 2);
            gridSetting.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            gridSetting.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            gridSetting.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridSetting.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Grid.SetRow(butUpgrade, 0);
            Grid.SetColumn(butUpgrade, 1);
            butUpgrade.HeightRequest = 40;
            butUpgrade.BackgroundColor = Color.Transparent;
            butUpgrade.Source = "upgrade.png";
            butUpgrade.HorizontalOptions = LayoutOptions.Start;
            butUpgrade.VerticalOptions = LayoutOptions.End;
            butUpgrade.Clicked += butUpgrade_Clicked;
            gridSetting.Children.Add(butUpgrade);

            Grid.SetRow(butShare, 1);
            Grid.SetColumn(butShare, 1);
            butShare.HeightRequest = 30;
            butShare.BackgroundColor = Color.Transparent;
            butShare.Source = "Share.png";
            butShare.HorizontalOptions = LayoutOptions.Start;
            butShare.VerticalOptions = LayoutOptions.End;
            butShare.Clicked += butShare_Clicked;
            gridSetting.Children.Add(butShare);
            gridSetting.Children.Add(butChange = NewButton("changeTeacher.png", butChange_Clicked), 0, 0);
            gridSetting.Children.Add(ButSample = NewButton("sample.png", ButSample_Clicked), 0, 1);
            MyLayOut.Children.Add(gridSetting);
            


            ListViewChat.IsVisible = true;
            ListViewChat.BackgroundColor = Color.Black;
            Grid.SetRow(ListViewChat, 2);
            Grid.SetColumn(ListViewChat, 0);
            Grid.SetColumnSpan(ListViewChat, 2);
            ListViewChat.SetBinding(ListView.ItemsSourceProperty, new Binding("ChatListObservable"));
            ListViewChat.HasUnevenRows = true;
            ListViewChat.VerticalScrollBarVisibility = ScrollBarVisibility.Always;

            DataTemplate DataTemplateChat = new DataTemplate();
            ListViewChat.ItemTemplate = DataTemplateChat;
            MyLayOut.Children.Add(ListViewChat);

            StackSample.HorizontalOptions = LayoutOptions.Center;
            StackSample.VerticalOptions = LayoutOptions.Start;
            StackSample.IsVisible = false;
            Grid.SetRow(StackSample, 2);
            Grid.SetColumn(StackSample, 0);
            Grid.SetColumnSpan(StackSample, 2);
            StackSample.BackgroundColor = Color.White;
            StackSample.Margin = new Thickness(0);
            StackSample.Padding = new Thickness(10);


            StackSample.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            StackSample.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            StackSample.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            StackSample.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            StackSample.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Grid.SetRow(labSampleTitle, 0);
            Grid.SetColumn(labSampleTitle, 0);

            labSampleTitle.HorizontalOptions = LayoutOptions.Center;
            labSampleTitle.HorizontalTextAlignment = TextAlignment.Center;
            labSampleTitle.FontAttributes = FontAttributes.Bold;
            labSampleTitle.FontSize = 18;
            labSampleTitle.Text = "THAM KHẢO";
            labSampleTitle.TextTransform = TextTransform.Uppercase;

            StackSample.Children.Add(labSampleTitle);

            Grid.SetRow(SoundReference, 0);
            Grid.SetColumn(SoundReference, 1);
            SoundReference.Source = ImageSource.FromFile("SoundEnable.png");
            SoundReference.HeightRequest = 30;
            SoundReference.BackgroundColor = Color.Transparent;
            SoundReference.Clicked += ImageButton_Clicked;
            StackSample.Children.Add(SoundReference);

            Grid.SetRow(butHelpReference, 0);
            Grid.SetColumn(butHelpReference, 2);
            butHelpReference.Source = ImageSource.FromFile("help.png");
            butHelpReference.HeightRequest = 30;
            butHelpReference.BackgroundColor = Color.Transparent;
            butHelpReference.Clicked += butHelpReference_Clicked;
            StackSample.Children.Add(butHelpReference);

            ScrollView scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);
            Grid.SetColumn(scrollView, 0);
            Grid.SetColumnSpan(scrollView, 3);

            labSampleContent.Text = "".ToString();
            labSampleContent.TextTransform = TextTransform.None;
            TapGestureRecognizer1.Tapped += OnLabelTapped;
            TapGestureRecognizer1.NumberOfTapsRequired = 2;
            labSampleContent.GestureRecognizers.Add(TapGestureRecognizer1);
            scrollView.Content = labSampleContent;

            StackSample.Children.Add(scrollView);



            MyLayOut.Children.Add(StackSample);

            BoxHideAllRecord.IsVisible = false;
            Grid.SetRowSpan(BoxHideAllRecord, 3);
            Grid.SetColumnSpan(BoxHideAllRecord, 2);
            Grid.SetRow(BoxHideAllRecord, 0);
            Grid.SetColumn(BoxHideAllRecord, 0);
            BoxHideAllRecord.BackgroundColor = Color.Black;
            BoxHideAllRecord.Opacity = 0.6;
            BoxHideAllRecord.HorizontalOptions = LayoutOptions.Fill;
            BoxHideAllRecord.VerticalOptions = LayoutOptions.Fill;
            MyLayOut.Children.Add(BoxHideAllRecord);

            Grid gridTypeText = new Grid
            {
                HeightRequest = 80,
                BackgroundColor = Color.LightYellow,
                Margin = new Thickness(0),
                Padding = new Thickness(0, 15, 0, 0)

            };
            Grid.SetRow(gridTypeText, 1);
            Grid.SetColumn(gridTypeText, 0);
            Grid.SetColumnSpan(gridTypeText, 2);
            gridTypeText.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
            gridTypeText.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridTypeText.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridTypeText.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridTypeText.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            txtQuestion.WidthRequest = 300;
            txtQuestion.IsVisible = false;
            txtQuestion.Placeholder = "Enter your question here";
            txtQuestion.PlaceholderColor = Color.DarkGray;
            txtQuestion.HeightRequest = 50;
            Grid.SetRow(txtQuestion, 0);
            Grid.SetColumn(txtQuestion, 0);
            txtQuestion.Margin = new Thickness(0);
            txtQuestion.BackgroundColor = Color.LightYellow;
            txtQuestion.HorizontalOptions = LayoutOptions.Fill;
            txtQuestion.VerticalOptions = LayoutOptions.End;

            gridTypeText.Children.Add(txtQuestion);

            butAuto.IsToggled = false;
            butAuto.HeightRequest = 20;
            butAuto.BackgroundColor = Color.Transparent;
            butAuto.HorizontalOptions = LayoutOptions.End;
            butAuto.VerticalOptions = LayoutOptions.Center;
            Grid.SetRow(butAuto, 0);
            Grid.SetColumn(butAuto, 3);
            butAuto.Margin = new Thickness(0, -25, 0, 0);


            gridTypeText.Children.Add(butAuto);

            labAuto.FontSize = 12;
            labAuto.TextColor = Color.DarkBlue;
            labAuto.HeightRequest = 25;
            labAuto.BackgroundColor = Color.Transparent;
            labAuto.Text = "Auto";
            labAuto.HorizontalOptions = LayoutOptions.End;
            labAuto.VerticalOptions = LayoutOptions.Center;
            Grid.SetRow(labAuto, 0);
            Grid.SetColumn(labAuto, 3);
            labAuto.Margin = new Thickness(0, 30, 15, 0);

            gridTypeText.Children.Add(labAuto);

            BoxHideAllRecord2.IsVisible = false;
            Grid.SetRowSpan(BoxHideAllRecord2, 1);
            Grid.SetColumnSpan(BoxHideAllRecord2, 3);
            Grid.SetRow(BoxHideAllRecord2, 0);
            Grid.SetColumn(BoxHideAllRecord2, 0);
            BoxHideAllRecord2.BackgroundColor = Color.Black;
            BoxHideAllRecord2.Opacity = 0.6;
            BoxHideAllRecord2.HorizontalOptions = LayoutOptions.Fill;
            BoxHideAllRecord2.VerticalOptions = LayoutOptions.Fill;
            gridTypeText.Children.Add(BoxHideAllRecord2);

            butAskTalkTip.IsVisible = false;
            butAskTalkTip.HorizontalOptions = LayoutOptions.End;
            butAskTalkTip.Margin = new Thickness(-33, -100, 40, 12);
            butAskTalkTip.HeightRequest = 100;
            butAskTalkTip.BackgroundColor = Color.Transparent;
            butAskTalkTip.Clicked += imgAskTalk_Clicked;

            Grid.SetRow(butAskTalkTip, 0);
            Grid.SetColumn(butAskTalkTip, 3);
            butAskTalkTip.VerticalOptions = LayoutOptions.Center;
            butAskTalkTip.Source = ImageSource.FromFile("TalkTipPronounce.png");
            butAskTalkTip.Aspect = Aspect.AspectFit;

            gridTypeText.Children.Add(butAskTalkTip);

            butRecord.HorizontalOptions = LayoutOptions.End;
            butRecord.HeightRequest = 50;
            butRecord.BackgroundColor = Color.Transparent;
            butRecord.Clicked += butRecord_Clicked;

            Grid.SetRow(butRecord, 0);
            Grid.SetColumn(butRecord, 3);
            butRecord.VerticalOptions = LayoutOptions.Center;
            butRecord.Source = ImageSource.FromFile("Micro.png");
            butRecord.Margin = new Thickness(0, 0, 47, 0);
            butRecord.Aspect = Aspect.AspectFit;

            gridTypeText.Children.Add(butRecord);

            labHintTitle.FontSize = 12;
            labHintTitle.TextColor = Color.Gray;
            labHintTitle.FontAttributes = FontAttributes.Bold;
            labHintTitle.HeightRequest = 15;
            labHintTitle.BackgroundColor = Color.Transparent;
            labHintTitle.Text = "(Suggestions for you to talk)";
            labHintTitle.HorizontalOptions = LayoutOptions.Center;
            labHintTitle.VerticalOptions = LayoutOptions.Start;
            labHintTitle.HorizontalTextAlignment = TextAlignment.Center;

            Grid.SetRow(labHintTitle, 0);
            Grid.SetColumn(labHintTitle, 0);
            Grid.SetColumnSpan(labHintTitle, 3);
            labHintTitle.Margin = new Thickness(0, -5, 0, 0);
            gridTypeText.Children.Add(labHintTitle);

            labHint.FontSize = 12;
            labHint.TextColor = Color.Gray;
            labHint.HeightRequest = 75;
            labHint.BackgroundColor = Color.Transparent;
            labHint.Text = "Suggestions";
            labHint.HorizontalOptions = LayoutOptions.Center;
            labHint.VerticalOptions = LayoutOptions.Center;
            labHint.VerticalTextAlignment = TextAlignment.Center;
            labHint.HorizontalTextAlignment = TextAlignment.Center;
            Grid.SetRow(labHint, 0);
            Grid.SetColumn(labHint, 0);
            Grid.SetColumnSpan(labHint, 3);
            labHint.Margin = new Thickness(5, 15, 20, 5);
            gridTypeText.Children.Add(labHint);

            butSoundHint.BackgroundColor = Color.Transparent;
            butSoundHint.Source = ImageSource.FromFile("SoundEnable.png");
            butSoundHint.HeightRequest = 20;
            butSoundHint.HorizontalOptions = LayoutOptions.End;
            butSoundHint.VerticalOptions = LayoutOptions.Start;
            butSoundHint.Clicked += butSoundHint_Clicked;
            Grid.SetRow(butSoundHint, 0);
            Grid.SetColumn(butSoundHint, 0);
            Grid.SetColumnSpan(butSoundHint, 3);
            butSoundHint.Margin = new Thickness(0, 10, 0, 0);
            gridTypeText.Children.Add(butSoundHint);

            butTranslateHint.BackgroundColor = Color.Transparent;
            butTranslateHint.Source = ImageSource.FromFile("TranslateIcon.png");
            butTranslateHint.HeightRequest = 20;
            butTranslateHint.HorizontalOptions = LayoutOptions.End;
            butTranslateHint.VerticalOptions = LayoutOptions.End;
            butTranslateHint.Clicked += butTranslateHint_Clicked;
            Grid.SetRow(butTranslateHint, 0);
            Grid.SetColumn(butTranslateHint, 0);
            Grid.SetColumnSpan(butTranslateHint, 3);
            butTranslateHint.Margin = new Thickness(0, 0, 0, 10);
            gridTypeText.Children.Add(butTranslateHint);
            MyLayOut.Children.Add(gridTypeText);

            BoxHideAllTranslate.IsVisible = false;
            Grid.SetRowSpan(BoxHideAllTranslate, 3);
            Grid.SetColumnSpan(BoxHideAllTranslate, 2);
            Grid.SetRow(BoxHideAllTranslate, 0);
            Grid.SetColumn(BoxHideAllTranslate, 0);
            BoxHideAllTranslate.BackgroundColor = Color.Black;
            BoxHideAllTranslate.Opacity = 0.6;
            BoxHideAllTranslate.HorizontalOptions = LayoutOptions.Fill;
            BoxHideAllTranslate.VerticalOptions = LayoutOptions.Fill;
            MyLayOut.Children.Add(BoxHideAllTranslate);

            Grid gridTranslateButton = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(gridTranslateButton, 0);
            Grid.SetColumn(gridTranslateButton, 0);
            Grid.SetColumnSpan(gridTranslateButton, 2);
            gridTranslateButton.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            gridTranslateButton.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            gridTranslateButton.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });


            Grid.SetRow(ButRepeat, 0);
            Grid.SetColumn(ButRepeat, 0);
            ButRepeat.HeightRequest = 30;
            ButRepeat.BackgroundColor = Color.Transparent;
            ButRepeat.Source = ImageSource.FromFile("Repeat.png");
            ButRepeat.HorizontalOptions = LayoutOptions.Center;
            ButRepeat.VerticalOptions = LayoutOptions.End;
            ButRepeat.Clicked += ButRepeat_Clicked;
            gridTranslateButton.Children.Add(ButRepeat);

            BoxHideAllTranslate2.IsVisible = false;
            Grid.SetRowSpan(BoxHideAllTranslate2, 1);
            Grid.SetColumnSpan(BoxHideAllTranslate2, 2);
            Grid.SetRow(BoxHideAllTranslate2, 0);
            Grid.SetColumn(BoxHideAllTranslate2, 0);
            BoxHideAllTranslate2.BackgroundColor = Color.Black;
            BoxHideAllTranslate2.Opacity = 0.6;
            BoxHideAllTranslate2.HorizontalOptions = LayoutOptions.Fill;
            BoxHideAllTranslate2.VerticalOptions = LayoutOptions.Fill;
            gridTranslateButton.Children.Add(BoxHideAllTranslate2);

            butTranslateTip.IsVisible = false;
            butTranslateTip.Margin = new Thickness(-75, -100, 0, 20);
            butTranslateTip.HeightRequest = 100;
            butTranslateTip.BackgroundColor = Color.Transparent;
            butTranslateTip.Source = ImageSource.FromFile("TranslateTip.png");
            Grid.SetRow(butTranslateTip, 0);
            Grid.SetColumn(butTranslateTip, 1);
            butTranslateTip.HorizontalOptions = LayoutOptions.Center;
            butTranslateTip.VerticalOptions = LayoutOptions.End;
            butTranslateTip.Clicked += butTranslate_Clicked;
            gridTranslateButton.Children.Add(butTranslateTip);

            Grid.SetRow(butTranslate, 0);
            Grid.SetColumn(butTranslate, 1);
            butTranslate.HeightRequest = 30;
            butTranslate.BackgroundColor = Color.Transparent;
            butTranslate.Source = ImageSource.FromFile("TranslateIcon.png");
            butTranslate.HorizontalOptions = LayoutOptions.Center;
            butTranslate.VerticalOptions = LayoutOptions.End;
            butTranslate.Clicked += butTranslate_Clicked;
            gridTranslateButton.Children.Add(butTranslate);
            gridTranslateButton.Children.Add(ButHelp = NewButton("help.png", ButHelp_Clicked), 2, 0);
            gridTranslateButton.Children.Add(ButHowToSay = NewButton("HowToSay.png", ButHowToSay_Clicked), 3, 0);
            MyLayOut.Children.Add(gridTranslateButton);

            Grid.SetRow(IndicatorList, 1);
            Grid.SetColumn(IndicatorList, 0);
            Grid.SetColumnSpan(IndicatorList, 2);
            IndicatorList.IsRunning = true;
            IndicatorList.SetBinding(VisualElement.IsVisibleProperty, new Binding("Busy"));
            IndicatorList.HeightRequest = 50;
            IndicatorList.VerticalOptions = LayoutOptions.Center;
            IndicatorList.HorizontalOptions = LayoutOptions.Center;
            IndicatorList.WidthRequest = new OnPlatform<double> { iOS = 100, Android = 100 };
            IndicatorList.Color = new OnPlatform<Color> { iOS = new Color(36.0 / 255.0, 153.0 / 255.0, 206.0 / 255.0, 1) };

            MyLayOut.Children.Add(IndicatorList);

            ImageAddXP.Margin = 10;
            ImageAddXP.HorizontalOptions = LayoutOptions.End;
            ImageAddXP.WidthRequest = 100;
            ImageAddXP.VerticalOptions = LayoutOptions.Start;
            Grid.SetRow(ImageAddXP, 0);
            Grid.SetColumn(ImageAddXP, 0);
            Grid.SetRowSpan(ImageAddXP, 3);
            ImageAddXP.Source = ImageSource.FromFile("AddXP.gif");
            ImageAddXP.IsVisible = false;
            MyLayOut.Children.Add(ImageAddXP);

            this.Content = MyLayOut;

        }
    }
}
