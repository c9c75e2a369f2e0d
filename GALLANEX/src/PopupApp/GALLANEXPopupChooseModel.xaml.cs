/*
 * Shows a popup for choosing one of eight teacher models, each tied to a male or female speech
 * locale. The page then writes the chosen model into the shared chat view model and closes itself.
 * Every button handler first awaits checkVoice, which refreshes the locale list and may open a
 * second popup, waiting on it until that popup sets its IsAnswer. Only after that does the handler
 * check the clicked model's locale. If the locale is missing, the handler tries to look one up
 * again, then may fall back to another model. Failing that, it asks the user to install a
 * text-to-speech voice. The static teacherList is shared by every instance of the page, so locales
 * found in one session stay set for later ones.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using GALLANEX.Models;
using GALLANEX.ViewModels;
using GALLANEX.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupChooseModel : PopupPage
    {

        /// <summary>
        /// Built once by the first constructor call and kept for the life of the process; indexes 0
        /// to 7 match the eight buttons and labels by position, and the click handlers index into
        /// it directly.
        /// </summary>
        public static List<GALLANEX.Models.GALLANEXModel> teacherList;
        /// <summary>
        /// Set to false when the page appears and to true when it disappears or a model is chosen,
        /// so other code can poll it to learn the popup is done, the same way checkVoice polls the
        /// ask-voice popup.
        /// </summary>
        public bool IsAnswer;
        /// <summary>
        /// Once true, checkVoice stops reloading locale info from stored properties, so a voice
        /// test requested after an install prompt is not overwritten by old saved values.
        /// </summary>
        bool NeedTestVoiceAgain;

        public GALLANEXPopupChooseModel()
        {
            InitializeComponent();
            // Together with OnBackgroundClicked and OnBackButtonPressed, this keeps the popup open
            // until a button handler pops it.
            CloseWhenBackgroundIsClicked = false;

            // Because the list is static, this block runs only for the first page built; later
            // pages reuse the same models and any locales assigned since.
            if (teacherList == null)
            {
                // Even indexes get a male voice lookup and odd indexes a female one, and the
                // handlers below use the same pairing when they retry a missing locale.
                teacherList = new List<GALLANEXModel>();
                GALLANEXModel model = new GALLANEXModel(0);
                model.modelLocate = GALLANEXLocationHandle.getMaleVoiceLocation();
                teacherList.Add(model);

                GALLANEXModel model1 = new GALLANEXModel(1);
                model1.modelLocate = GALLANEXLocationHandle.getFemaleVoiceLocation();
                teacherList.Add(model1);


                GALLANEXModel model2 = new GALLANEXModel(2);
                model2.modelLocate = GALLANEXLocationHandle.getMaleVoiceLocation();
                teacherList.Add(model2);

                GALLANEXModel model3 = new GALLANEXModel(3);
                model3.modelLocate = GALLANEXLocationHandle.getFemaleVoiceLocation();
                teacherList.Add(model3);

                GALLANEXModel model4 = new GALLANEXModel(4);
                model4.modelLocate = GALLANEXLocationHandle.getMaleVoiceLocation();
                teacherList.Add(model4);

                GALLANEXModel model5 = new GALLANEXModel(5);
                model5.modelLocate = GALLANEXLocationHandle.getFemaleVoiceLocation();
                teacherList.Add(model5);

                GALLANEXModel model6 = new GALLANEXModel(6);
                model6.modelLocate = GALLANEXLocationHandle.getMaleVoiceLocation();
                teacherList.Add(model6);

                GALLANEXModel model7 = new GALLANEXModel(7);
                model7.modelLocate = GALLANEXLocationHandle.getFemaleVoiceLocation();
                teacherList.Add(model7);
            }
            // A model whose locale lookup returned null has its button and label hidden, so on a
            // device with no male voice, for example, buttons 0, 2, 4 and 6 start hidden.
            if (teacherList[0].modelLocate == null)
            {
                butTeacher0William.IsVisible = false;
                Teacher0Info.IsVisible = false;
            }
            if (teacherList[1].modelLocate == null)
            {
                butTeacher1Emma.IsVisible = false;
                Teacher1Info.IsVisible = false;
            }
            if (teacherList[2].modelLocate == null)
            {
                butTeacher2James.IsVisible = false;
                Teacher2Info.IsVisible = false;
            }
            if (teacherList[3].modelLocate == null)
            {
                butTeacher3Olivia.IsVisible = false;
                Teacher3Info.IsVisible = false;
            }
            if (teacherList[4].modelLocate == null)
            {
                butTeacher4John.IsVisible = false;
                Teacher4Info.IsVisible = false;
            }
            if (teacherList[5].modelLocate == null)
            {
                butTeacher5Ava.IsVisible = false;
                Teacher5Info.IsVisible = false;
            }
            if (teacherList[6].modelLocate == null)
            {
                butTeacher6Ronaldo.IsVisible = false;
                Teacher6Info.IsVisible = false;
            }
            if (teacherList[7].modelLocate == null)
            {
                butTeacher7Selena.IsVisible = false;
                Teacher7Info.IsVisible = false;
            }
            // An exception here is swallowed, which leaves this label and all later ones with
            // whatever text they already had.
            try
            {
                Teacher0Info.Text = teacherList[0].ModelNameUpperCase;
                Teacher1Info.Text = teacherList[1].ModelNameUpperCase;
                Teacher2Info.Text = teacherList[2].ModelNameUpperCase;
                Teacher3Info.Text = teacherList[3].ModelNameUpperCase;
                Teacher4Info.Text = teacherList[4].ModelNameUpperCase;
                Teacher5Info.Text = teacherList[5].ModelNameUpperCase;
                Teacher6Info.Text = teacherList[6].ModelNameUpperCase;
                Teacher7Info.Text = teacherList[7].ModelNameUpperCase;
            }
            catch
            {

            }

        }

        /// <summary>
        /// Returning true marks the back press as handled, so the popup stays on screen.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Prevent hide popup
            return true;
        }
        /// <summary>
        /// Returning false stops a tap outside the popup from closing it.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return false;
        }
        /// <summary>
        /// Resetting the flag here lets a reused page report "not answered" again each time it is
        /// shown.
        /// </summary>
        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();

        }
        protected override void OnDisappearing()
        {
            IsAnswer = true;
            base.OnDisappearing();
        }
        /// <summary>
        /// Refreshes the list of installed locales before each selection, and prompts for a voice
        /// test if any locale has not yet been classed as male or female.
        /// </summary>
        public async Task checkVoice()
        {
            // This reload runs on every call; the stored-property update below is skipped after
            // ResetAllVoice so the fresh results are kept.
            await GALLANEXLocationHandle.getAllKoreanLocate();
            // we need to call this everytime , AND have to re-load all the voice after that if the need test voice again
            if (!NeedTestVoiceAgain)
                GALLANEXLocationHandle.UpdateLocateInfoFromProperty();
            // An isMaleVoice of 0 is what triggers the prompt; one such entry is enough, so the
            // loop stops at the first match.
            bool promptFlag = false;
            foreach (GALLANEXLOCATEInfo GALLANEXLOCATEInfo in GALLANEXLocationHandle.LocateList)
            {
                if (GALLANEXLOCATEInfo.isMaleVoice == 0)
                {
                    promptFlag = true;
                    break;
                }
            }
            if (promptFlag)
            {
                GALLANEXPopUpAskVoice popupAskTestVoice = new GALLANEXPopUpAskVoice();
                await PopupNavigation.Instance.PushAsync(popupAskTestVoice);
                // Waits by checking the ask-voice popup's IsAnswer once per second, so the button
                // handler cannot go on until that popup reports it is done.
                while (popupAskTestVoice.IsAnswer == false)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1f));
                }
            }
        }

        /// <summary>
        /// Called after the user is sent to install a voice, so the next checkVoice keeps the
        /// freshly read locales instead of the stored ones.
        /// </summary>
        private void ResetAllVoice()
        {
            NeedTestVoiceAgain = true;
        }



        /// <summary>
        /// Each handler follows the same steps for its own index: await checkVoice, retry a missing
        /// locale, then either select the model, select a fallback, or prompt for a voice install.
        /// </summary>
        private async void butTeacher0William_Clicked(object sender, EventArgs e)
        {


            await checkVoice();
            // Only a model that had no locale at construction or at an earlier click is retried; a
            // model with a locale is selected right away.
            if (teacherList[0].modelLocate == null)
            {
                Locale locale = GALLANEXLocationHandle.getMaleVoiceLocation();
                if (locale != null)
                {
                    teacherList[0].modelLocate = locale;
                }
                else
                {
                    // The inner if is the whole body of this outer if, so if either test fails,
                    // control drops to the install prompt below. Example: with TotalNumberAsk at 1
                    // and model 1 holding a locale, model 1 is chosen; with TotalNumberAsk at 3,
                    // the install alert is shown instead.
                    if (GALLANEXConfigure.TotalNumberAsk <= 2)
                        if (teacherList[1].modelLocate != null)
                        {
                            await DisplayAlert("Lacking Spanish female voice", teacherList[1].ModelAIName + " was selected instead ", "OK");
                            // The fallback for model 0 is model 1, whose locale is the female
                            // voice lookup.
                            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[1];
                            IsAnswer = true;

                            await PopupNavigation.Instance.PopAsync();
                            return;
                        }
                    await DisplayAlert("Lacking Spanish male voice", "Please install an Spanish male voice", "OK");
                    // Passes this page so the install request can be raised from it; the popup
                    // stays open so the user can choose again afterwards.
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    ResetAllVoice();
                    return;
                }
            }
            // Reached when the model had a locale or one was just found, and the locale found is
            // kept in the shared list for later pages.
            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[0];
            IsAnswer = true;

            PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Same flow as model 0 with a female locale lookup; its fallback is model 6.
        /// </summary>
        private async void butTeacher1Emma_Clicked(object sender, EventArgs e)
        {
            await checkVoice();
            if (teacherList[1].modelLocate == null)
            {
                Locale locale = GALLANEXLocationHandle.getFemaleVoiceLocation();
                if (locale != null)
                {
                    teacherList[1].modelLocate = locale;
                }
                else
                {
                    // The fallback is used only while TotalNumberAsk is at most 2 and model 6
                    // already has a locale; otherwise the install prompt follows.
                    if (GALLANEXConfigure.TotalNumberAsk <= 2)
                        if (teacherList[6].modelLocate != null)
                        {
                            await DisplayAlert("Lacking Spanish female voice", teacherList[6].ModelAIName + " was selected instead ", "OK");
                            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[6];
                            IsAnswer = true;

                            await PopupNavigation.Instance.PopAsync(); return;

                        }
                    await DisplayAlert("Lacking Spanish female voice", "Please install an Spanish female voice", "OK");
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    ResetAllVoice();
                    return;
                }
            }
            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[1];
            IsAnswer = true;

            PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Same flow with a male locale lookup; its fallback is model 7.
        /// </summary>
        private async void butTeacher2James_Clicked(object sender, EventArgs e)
        {
            await checkVoice();
            if (teacherList[2].modelLocate == null)
            {
                Locale locale = GALLANEXLocationHandle.getMaleVoiceLocation();
                if (locale != null)
                {
                    teacherList[2].modelLocate = locale;
                }
                else
                {
                    // Falls back to model 7 only under the same two conditions; otherwise the
                    // install prompt is shown and the voice state is reset.
                    if (GALLANEXConfigure.TotalNumberAsk <= 2)
                        if (teacherList[7].modelLocate != null)
                        {
                            await DisplayAlert("Lacking Spanish female voice", teacherList[7].ModelAIName + " was selected instead ", "OK");
                            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[7];
                            IsAnswer = true;

                            await PopupNavigation.Instance.PopAsync(); return;
                        }
                    await DisplayAlert("Lacking Spanish male voice", "Please install an Spanish male voice", "OK");
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    ResetAllVoice();
                    return;
                }
            }
            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[2];
            IsAnswer = true;

            PopupNavigation.Instance.PopAsync();
        }


        /// <summary>
        /// Same flow with a female locale lookup; its fallback is model 6.
        /// </summary>
        private async void butTeacher3Olivia_Clicked(object sender, EventArgs e)
        {
            await checkVoice();
            if (teacherList[3].modelLocate == null)
            {
                Locale locale = GALLANEXLocationHandle.getFemaleVoiceLocation();
                if (locale != null)
                {
                    teacherList[3].modelLocate = locale;
                }
                else
                {
                    // Model 6 is taken only while TotalNumberAsk is at most 2 and model 6 has a
                    // locale.
                    if (GALLANEXConfigure.TotalNumberAsk <= 2)
                        if (teacherList[6].modelLocate != null)
                        {
                            await DisplayAlert("Lacking Spanish female voice", teacherList[6].ModelAIName + " was selected instead ", "OK");
                            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[6];
                            IsAnswer = true;

                            await PopupNavigation.Instance.PopAsync(); return;
                        }
                    await DisplayAlert("Lacking Spanish female voice", "Please install an Spanish female voice", "OK");
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    ResetAllVoice();
                    return;
                }
            }
            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[3];
            IsAnswer = true;

            PopupNavigation.Instance.PopAsync();
        }


        /// <summary>
        /// Same flow with a male locale lookup; its fallback is model 7.
        /// </summary>
        private async void butTeacher4John_Clicked(object sender, EventArgs e)
        {
            await checkVoice();
            if (teacherList[4].modelLocate == null)
            {
                Locale locale = GALLANEXLocationHandle.getMaleVoiceLocation();
                if (locale != null)
                {
                    teacherList[4].modelLocate = locale;
                }
                else
                {
                    // Model 7 is taken only while TotalNumberAsk is at most 2 and model 7 has a
                    // locale.
                    if (GALLANEXConfigure.TotalNumberAsk <= 2)
                        if (teacherList[7].modelLocate != null)
                        {
                            await DisplayAlert("Lacking Spanish female voice", teacherList[7].ModelAIName + " was selected instead ", "OK");
                            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[7];
                            IsAnswer = true;

                            await PopupNavigation.Instance.PopAsync(); return;
                        }
                    await DisplayAlert("Lacking Spanish male voice", "Please install an Spanish male voice", "OK");
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    ResetAllVoice();
                    return;
                }
            }
            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[4];
            IsAnswer = true;


            PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Same flow with a female locale lookup; its fallback is model 6.
        /// </summary>
        private async void butTeacher5Ava_Clicked(object sender, EventArgs e)
        {
            await checkVoice();
            if (teacherList[5].modelLocate == null)
            {
                Locale locale = GALLANEXLocationHandle.getFemaleVoiceLocation();
                if (locale != null)
                {
                    teacherList[5].modelLocate = locale;
                }
                else
                {
                    // Model 6 is taken only while TotalNumberAsk is at most 2 and model 6 has a
                    // locale.
                    if (GALLANEXConfigure.TotalNumberAsk <= 2)
                        if (teacherList[6].modelLocate != null)
                        {
                            await DisplayAlert("Lacking Spanish female voice", teacherList[6].ModelAIName + " was selected instead ", "OK");
                            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[6];
                            IsAnswer = true;

                            await PopupNavigation.Instance.PopAsync(); return;
                        }
                    await DisplayAlert("Lacking Spanish female voice", "Please install an Spanish female voice", "OK");
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    ResetAllVoice();
                    return;
                }
            }
            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[5];
            IsAnswer = true;


            PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Same flow with a male locale lookup; its fallback is model 7.
        /// </summary>
        private async void butTeacher6Ronaldo_Clicked(object sender, EventArgs e)
        {
            await checkVoice();
            if (teacherList[6].modelLocate == null)
            {
                Locale locale = GALLANEXLocationHandle.getMaleVoiceLocation();
                if (locale != null)
                {
                    teacherList[6].modelLocate = locale;
                }
                else
                {
                    // Model 7 is taken only while TotalNumberAsk is at most 2 and model 7 has a
                    // locale.
                    if (GALLANEXConfigure.TotalNumberAsk <= 2)
                        if (teacherList[7].modelLocate != null)
                        {
                            await DisplayAlert("Lacking Spanish female voice", teacherList[7].ModelAIName + " was selected instead ", "OK");
                            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[7];
                            IsAnswer = true;

                            await PopupNavigation.Instance.PopAsync(); return;
                        }
                    await DisplayAlert("Lacking Spanish male voice", "Please install an Spanish male voice", "OK");
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    ResetAllVoice();
                    return;
                }
            }
            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[6];
            IsAnswer = true;



            PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Same flow with a female locale lookup; models 6 and 7 fall back to each other.
        /// </summary>
        private async void butTeacher7Selena_Clicked(object sender, EventArgs e)
        {
            await checkVoice();
            if (teacherList[7].modelLocate == null)
            {
                Locale locale = GALLANEXLocationHandle.getFemaleVoiceLocation();
                if (locale != null)
                {
                    teacherList[7].modelLocate = locale;
                }
                else
                {
                    // Model 6 is taken only while TotalNumberAsk is at most 2 and model 6 has a
                    // locale; if neither model has a locale, each click on either one ends at the
                    // install prompt.
                    if (GALLANEXConfigure.TotalNumberAsk <= 2)
                        if (teacherList[6].modelLocate != null)
                        {
                            await DisplayAlert("Lacking Spanish female voice", teacherList[6].ModelAIName + " was selected instead ", "OK");
                            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[6];
                            IsAnswer = true;

                            await PopupNavigation.Instance.PopAsync(); return;
                        }
                    await DisplayAlert("Lacking Spanish female voice", "Please install an Spanish female voice", "OK");
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    ResetAllVoice();
                    return;
                }
            }
            // The choice goes into the shared view model before the popup closes, so code waiting
            // on IsAnswer finds modelChoose already set.
            GALLANEXChatList.viewModel.consultCase.modelChoose = teacherList[7];
            IsAnswer = true;

            PopupNavigation.Instance.PopAsync();
        }
    }
}
