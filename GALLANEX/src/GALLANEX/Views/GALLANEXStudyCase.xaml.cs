/*
 * Runs a spoken Korean study session built from two-person situation cases. It picks a case sized
 * to the current level, narrates it in English or in the learner's language, speaks both lines in
 * Korean, and then has the learner voice each side in a speaking popup. Every step is an awaited
 * chain inside async void methods, and learnNewQuestionCase and LearnAgain each end by starting
 * the next round, so the session loops until the learner leaves. Pausing is cooperative: PauseIt
 * cancels speech through the shared static cts and sets isPause, and the chain halts at its next
 * WaitPauseIt until ResumeIt clears the flag. Popups are awaited by polling their IsAnswer flag
 * once a second, and counters in GALLANEXConfigure decide when the rating, practice and ad prompts
 * appear.
 */
using PopupApp;
using Rg.Plugins.Popup.Services;
using GALLANEX.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALLANEX.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GALLANEXStudyCase : ContentPage
	{


        /// <summary>
        /// Static, so every instance of the page shares this case pool; LoadQuestionCase replaces
        /// it and getNewQuestionCase draws from it by key.
        /// </summary>
        public static Dictionary<int, GALLANEXQuestionCase> QuestionCaseList = new Dictionary<int, GALLANEXQuestionCase>();
        /// <summary>
        /// Token source shared by PauseIt, OnDisappearing and both speak methods. Each speak call
        /// cancels it and installs a new one, and a speak loop that finds a different instance
        /// stops.
        /// </summary>
        public static CancellationTokenSource cts = new CancellationTokenSource();


        /// <summary>
        /// Case used by the current round; LearnAgain replays it, so it must stay set between
        /// rounds.
        /// </summary>
        private GALLANEXQuestionCase CurrentQuestionCase = new GALLANEXQuestionCase();

        /// <summary>
        /// When true, helper speech uses the teacher voice and shows the translation as a toast,
        /// and the character image is hidden on appearing.
        /// </summary>
        public bool IsUseSubtitle=false;
        /// <summary>
        /// Polled by WaitPauseIt; it is changed only through PauseIt and ResumeIt, so the resume
        /// button's visibility always matches it.
        /// </summary>
        public bool isPause = false;
        /// <summary>
        /// Lets OnAppearing run InitOtherThing only on the first appearance.
        /// </summary>
        private bool isJustOpen = true;
        /// <summary>
        /// True while a speaking popup is open, so OnDisappearing and OnAppearing skip the pause
        /// and resume they would otherwise do.
        /// </summary>
        public bool IsOnApprearing = false;
        /// <summary>
        /// Guards TranslateChatItem_Clicked against a second tap while a translation is still being
        /// spoken.
        /// </summary>
        bool IsTranslating = false;
        /// <summary>
        /// Last text handed to SpeakNow or SpeakNowOfHELP; every call overwrites it.
        /// </summary>
        private string ToRepeat = "";

        /// <summary>
        /// Parks the caller while the lesson is paused, checking once a second, so a resume can
        /// take up to about a second to be noticed.
        /// </summary>
        async Task WaitPauseIt()
        {
            while (isPause)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// Cancels the speech in progress before setting the flag, so audio stops at once rather
        /// than at the next WaitPauseIt; the resume button it shows is how the learner gets back
        /// out.
        /// </summary>
        private void PauseIt()
        {
            GALLANEXConfigure.CancelSpeech(cts);
            isPause = true;
            butResume.IsVisible = true;
        }

        /// <summary>
        /// Clears the pause flag and hides the resume button; any chain waiting in WaitPauseIt
        /// continues at its next one-second check.
        /// </summary>
        private void ResumeIt()
        {
            isPause = false;
            butResume.IsVisible = false;
        }


        /// <summary>
        /// Chooses the next unlearned case whose two lines fit a length band tied to the level
        /// number: both lines must be shorter than the upper limit and at least one longer than the
        /// lower limit. Four passes each raise the upper limit by 5 while the lower limit stays at
        /// level*5. A fifth pass drops both limits, and the last resort is a random case from the
        /// whole pool. Example: a level that casts to 2 gives limits 10 and 15, so lines of 12 and
        /// 14 characters fit, while 12 and 16 wait for the second pass with its upper limit of 20.
        /// </summary>
        private GALLANEXQuestionCase getNewQuestionCase()
        {
            Dictionary<int, GALLANEXQuestionCase> AlreadyLearn = GALLANEXConfigure.AlreadyLearnQuestionCase;
            // The enum is cast to int, so the band depends on the numeric order of
            // GALLANEXLevelChoose.
            int CurrentLevel = (int)GALLANEXChatList.viewModel.consultCase.level;

            int MaxCaseLength = CurrentLevel * 5 + 5;
            int MinCaseLength = CurrentLevel * 5;

            foreach (KeyValuePair<int, GALLANEXQuestionCase> pair in QuestionCaseList)
            {
                // Cases already in AlreadyLearnQuestionCase are skipped by key; within this method
                // a learned case comes back only through the random fallback.
                if (!AlreadyLearn.ContainsKey(pair.Key))
                {
                    if (pair.Value.User1Content.Length < MaxCaseLength && pair.Value.User2Content.Length < MaxCaseLength)
                    {
                        if (pair.Value.User1Content.Length > MinCaseLength || pair.Value.User2Content.Length > MinCaseLength)
                        {
                            return pair.Value;
                        }
                    }
                }
            }
            // Second pass: only the maximum grows, so MinCaseLength keeps the value computed from
            // the original level.
            CurrentLevel++;
            MaxCaseLength = CurrentLevel * 5 + 5;
            foreach (KeyValuePair<int, GALLANEXQuestionCase> pair in QuestionCaseList)
            {
                if (!AlreadyLearn.ContainsKey(pair.Key))
                {
                    if (pair.Value.User1Content.Length < MaxCaseLength && pair.Value.User2Content.Length < MaxCaseLength)
                    {
                        if (pair.Value.User1Content.Length > MinCaseLength || pair.Value.User2Content.Length > MinCaseLength)
                        {
                            return pair.Value;
                        }
                    }
                }
            }

            // Third pass, with the upper limit another 5 characters wider.
            CurrentLevel++;
            MaxCaseLength = CurrentLevel * 5 + 5;
            foreach (KeyValuePair<int, GALLANEXQuestionCase> pair in QuestionCaseList)
            {
                if (!AlreadyLearn.ContainsKey(pair.Key))
                {
                    if (pair.Value.User1Content.Length < MaxCaseLength && pair.Value.User2Content.Length < MaxCaseLength)
                    {
                        if (pair.Value.User1Content.Length > MinCaseLength || pair.Value.User2Content.Length > MinCaseLength)
                        {
                            return pair.Value;
                        }
                    }
                }
            }

            // Fourth and last banded pass; by now the band runs from level*5 up to level*5+20.
            CurrentLevel++;
            MaxCaseLength = CurrentLevel * 5 + 5;
            foreach (KeyValuePair<int, GALLANEXQuestionCase> pair in QuestionCaseList)
            {
                if (!AlreadyLearn.ContainsKey(pair.Key))
                {
                    if (pair.Value.User1Content.Length < MaxCaseLength && pair.Value.User2Content.Length < MaxCaseLength)
                    {
                        if (pair.Value.User1Content.Length > MinCaseLength || pair.Value.User2Content.Length > MinCaseLength)
                        {
                            return pair.Value;
                        }
                    }
                }
            }

            // With int.MaxValue the length test always passes and the minimum is not checked, so
            // this pass returns the first unlearned case in dictionary order.
            MaxCaseLength = int.MaxValue;
            foreach (KeyValuePair<int, GALLANEXQuestionCase> pair in QuestionCaseList)
            {
                if (!AlreadyLearn.ContainsKey(pair.Key))
                {
                    if (pair.Value.User1Content.Length < MaxCaseLength && pair.Value.User2Content.Length < MaxCaseLength)
                    {
                            return pair.Value;
                    }
                }
            }

            // Reached only when every case in the pool is already learned or the pool is empty; in
            // the first case one is drawn at random from all of them.
            if (QuestionCaseList != null && QuestionCaseList.Count > 0)
            {
                Random random = new Random();
                int index = random.Next(QuestionCaseList.Count); // Generates a random index within the range of dictionary count

                // Get the key at the randomly generated index
                int selectedKey = QuestionCaseList.Keys.ElementAt(index);

                return QuestionCaseList[selectedKey];
            }

            // Null comes back for an empty pool.
            return null;
        }

        /// <summary>
        /// Runs one full new-lesson round: quota check, case selection, narration, two role-play
        /// turns, progress bookkeeping and periodic prompts. It ends with a choice that starts
        /// either LearnAgain or another learnNewQuestionCase. Because it is async void, callers
        /// cannot await it.
        /// </summary>
        private async void learnNewQuestionCase()
        {
            // The daily counter is raised before the quota test, so the eleventh round of the day
            // is the first one a free account is stopped at.
            GALLANEXConfigure.TodayQuestionCaseLearnNumber++;
            GALLANEXConfigure.SendLogToServer("Learn  new Question case - Total: "+ GALLANEXConfigure.AlreadyLearnQuestionCase.Count.ToString()+"case", "");

            // Free accounts stop here once the count passes 10. Accepting the Pro offer lets the
            // round continue, while declining switches to another tab and ends the round.
            if (!GALLANEXConfigure.IsPro && GALLANEXConfigure.TodayQuestionCaseLearnNumber > 10)
            {
                // PauseIt has set isPause, so this unawaited helper speech waits inside
                // WaitPauseIt and is spoken only once the lesson is resumed.
                PauseIt();
                SpeakNowOfHELP("Free account can only learn 10 sentences per day. Please upgrade to Pro or come back to this section tomorrow.");
                PopupAskBuyPro askBuPro = new PopupAskBuyPro();
                await PopupNavigation.Instance.PushAsync(askBuPro);

                // Popups are awaited by polling IsAnswer once a second.
                while (!askBuPro.IsAnswer)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                if (!askBuPro.IsAccept)
                {
                    await DisplayAlert("Go to 'Learn conversation' section".ToUpper(), "You have run out of study sessions for today. Go to the 'Learn conversation' section to continue.", "OK");
                    try
                    {
                        // Takes the second page of the navigation stack as a TabbedPage and
                        // selects its third child. Any exception there is swallowed, and the round
                        // still ends.
                        TabbedPage tab = Application.Current.MainPage.Navigation.NavigationStack[1] as TabbedPage;
                        tab.CurrentPage = tab.Children[2];
                    }
                    catch
                    {

                    }
                    return;

                }
            }



            // After an accepted offer the lesson is still paused, so the round waits here for the
            // resume button.
            await WaitPauseIt();
            CurrentQuestionCase = getNewQuestionCase();
            // The translation is written into the case object itself, so the same object stored
            // later in AlreadyLearnQuestionCase carries the translated description.
            CurrentQuestionCase .CaseDescription= await GALLANEXConfigure.TranslateTo(CurrentQuestionCase.CaseDescription, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            Device.BeginInvokeOnMainThread(() =>
            {
                ImageSamle.IsVisible = false;
                // The shown number is the learned count plus one; for example, 7 learned cases
                // label this one CASE 8.
                labQuestCaseDescription.Text = "CASE " + (GALLANEXConfigure.AlreadyLearnQuestionCase.Count + 1).ToString() + ": " + CurrentQuestionCase.CaseDescription;
                ImageQuestion.Source = CurrentQuestionCase.Image;
                labUser1Content.Text = "- " + CurrentQuestionCase.User1Content;
                labUser2Content.Text = "- " + CurrentQuestionCase.User2Content;
            });



            // The English versions feed only the spoken summary; the Korean lines are later spoken
            // untranslated through SpeakNow. The description is translated again from the
            // user-language text written above.
            string CaseDescriptionEnglish = await GALLANEXConfigure.TranslateTo(CurrentQuestionCase.CaseDescription, "auto", "en");

            string User1ContentEnglish = await GALLANEXConfigure.TranslateTo(CurrentQuestionCase.User1Content, "auto", "en");

            string User2ContentEnglish = await GALLANEXConfigure.TranslateTo(CurrentQuestionCase.User2Content, "auto", "en");

            await SpeakNowOfHELP("This is the situation: " + CaseDescriptionEnglish + ". One person said:" + User1ContentEnglish + ". The other replied: " + User2ContentEnglish);
            await WaitPauseIt();
            await Task.Delay(TimeSpan.FromSeconds(1));
            await SpeakNowOfHELP("In Korean The first person will say:");
            await SpeakNow(CurrentQuestionCase.User1Content);


            // Choose and Basic hear each line a second time with every space turned into a comma
            // and a space, so "a b" is spoken as "a, b".
            if (GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Choose || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Basic)
            {
                await SpeakNowOfHELP("I will speak slowly:");
                await SpeakNow(CurrentQuestionCase.User1Content.Replace(" ", ", "));
                await Task.Delay(TimeSpan.FromSeconds(1));

            }
            await SpeakNowOfHELP("The second person will reply:");
            await SpeakNow(CurrentQuestionCase.User2Content);
            if (GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Choose || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Basic)
            {
                await SpeakNowOfHELP("Say slowly:");
                await SpeakNow(CurrentQuestionCase.User2Content.Replace(" ", ", "));
                await Task.Delay(TimeSpan.FromSeconds(1));

            }


            await WaitPauseIt();
            await Task.Delay(TimeSpan.FromSeconds(1));

            // Choose, Basic and Intermediate are told the learner's line before the turn; other
            // levels answer without hearing it first.
            if (GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Choose || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Basic || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Intermediate)
            {
                await SpeakNowOfHELP("Now I play the first person and say first. You will reply is:");
                await SpeakNow(CurrentQuestionCase.User2Content);
                await SpeakNowOfHELP("Start:");
            }
            else
            {
                await SpeakNowOfHELP("Now I play the first person and say first. You will reply.");
            }

            await Task.Delay(TimeSpan.FromSeconds(0.5));

            // The app speaks the first person's line and then hides both lines, so the learner
            // answers without reading them.
            await SpeakNow(CurrentQuestionCase.User1Content);
            Device.BeginInvokeOnMainThread(() =>
            {
                labUser1Content.IsVisible = false;
                labUser2Content.IsVisible = false;
            });

            // Set before pushing, so the page's disappear and appear handlers leave isPause alone
            // while the popup is open.
            IsOnApprearing = true;
            // The popup receives the case, the side the learner plays, the teacher's modelLocate,
            // and 0; LearnAgain and review rounds pass 3 in that place.
            GALLANEXPopupSayIt popupSayItAsSecondPerson = new GALLANEXPopupSayIt(CurrentQuestionCase, CurrentQuestionCase.User2, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, 0);
            await PopupNavigation.Instance.PushAsync(popupSayItAsSecondPerson);

            while (!popupSayItAsSecondPerson.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            IsOnApprearing = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                labUser1Content.IsVisible = true;
                labUser2Content.IsVisible = true;
            });
            await WaitPauseIt();


            if (GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Choose || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Basic || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Intermediate)
            {
                await SpeakNowOfHELP("Now you are the one say first and I will reply. The saying is:");
                await SpeakNow(CurrentQuestionCase.User1Content);
                await SpeakNowOfHELP("Start:");
            }
            else
            {
                await SpeakNowOfHELP("Now you are the one say first and I will reply.");
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                labUser1Content.IsVisible = false;
                labUser2Content.IsVisible = false;
            });

            IsOnApprearing = true;
            GALLANEXPopupSayIt popupSayItAsFirstPerson = new GALLANEXPopupSayIt(CurrentQuestionCase, CurrentQuestionCase.User1, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, 0);
            await PopupNavigation.Instance.PushAsync(popupSayItAsFirstPerson);
            while (!popupSayItAsFirstPerson.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            IsOnApprearing = false;
            await WaitPauseIt();
            await Task.Delay(TimeSpan.FromSeconds(0.5));

            // After the learner says the first line, the app answers with the second.
            await SpeakNow(CurrentQuestionCase.User2Content);
            Device.BeginInvokeOnMainThread(() =>
            {
                labUser1Content.IsVisible = true;
                labUser2Content.IsVisible = true;
            });


            // NumberLearn drives getLeastLearnedQuestionCase, which reviews the lowest counts
            // first.
            CurrentQuestionCase.NumberLearn = CurrentQuestionCase.NumberLearn + 1;

            // The dictionary is read, updated by CaseId and assigned back through the property;
            // the add and overwrite branches both end with the same assignment.
            Dictionary<int, GALLANEXQuestionCase> newListQuestionCase = GALLANEXConfigure.AlreadyLearnQuestionCase;
            if (!newListQuestionCase.ContainsKey(CurrentQuestionCase.CaseId))
            {
                newListQuestionCase.Add(CurrentQuestionCase.CaseId, CurrentQuestionCase);
                GALLANEXConfigure.AlreadyLearnQuestionCase = newListQuestionCase;
            }
            else
            {
                newListQuestionCase[CurrentQuestionCase.CaseId] = CurrentQuestionCase;
                GALLANEXConfigure.AlreadyLearnQuestionCase = newListQuestionCase;
            }

            // This session counter drives the three modulo prompts below. At 15, the practice
            // offer (a multiple of 5) and the rating request (a multiple of 3) both fire; at 12,
            // the rating and ad prompts both fire.
            GALLANEXConfigure.NumberQuestionCaseAlreadyLearn++;
            await WaitPauseIt();
            if (GALLANEXConfigure.NumberQuestionCaseAlreadyLearn % 5 == 0)
            {
                // Only Intermediate, Difficult and Expert are offered the move to practice; the
                // wording is longer for learners who have not yet practiced with the teacher.
                if (GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Intermediate || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Difficult || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Expert)
                {
                    var message = "";
                    if (!GALLANEXConfigure.AlreadyPracticeWithTeacher)
                    {
                        // Not awaited, so the question is spoken while the popup is on screen.
                        SpeakNowOfHELP("Do you want to move on to listening and speaking practice ? It's okay if you don't understand.Just say, it's okay to be wrong. Practice a lot, you will gradually hear and speak naturally. If you find it too difficult, just go back to the study session.");
                        message = "Do you want to move on to listening and speaking practice ? It's okay if you don't understand.Just say, it's okay to be wrong. Practice a lot, you will gradually hear and speak naturally";
                    }
                    else
                    {
                        message = "Do you want to move on to speaking practice?";
                        SpeakNowOfHELP("Do you want to move on to speaking practice?");
                    }
                    GALLANEXPopupContinueOrBack popupAskMoveToPractice = new GALLANEXPopupContinueOrBack(message, "Practice now".ToUpper(),true, "KEEP LEARNING","");
                    await PopupNavigation.Instance.PushAsync(popupAskMoveToPractice);
                    while (!popupAskMoveToPractice.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    // Any answer other than the back button, labelled KEEP LEARNING, leaves for
                    // practice.
                    if (!popupAskMoveToPractice.IsBack)
                    {
                        try
                        {
                            // Opens the practice page when no TabbedPage holds this page.
                            TabbedPage tab = Application.Current.MainPage.Navigation.NavigationStack[1] as TabbedPage;
                            tab.CurrentPage = tab.Children[1];
                        }
                        catch
                        {
                            // Fallback when the tab lookup throws: a new GALLANEXChatList page is
                            // pushed without awaiting the push.
                            Navigation.PushAsync(new GALLANEXChatList());
                        }
                        
                        // Pausing after switching tab or opening practice parks the flow at the next
                        // WaitPauseIt until it reappears or CONTINUE is pressed.
                        PauseIt();
                    }

                }
            }

            await WaitPauseIt();
            // Every third counted case asks for a rating when checkRatingUs's conditions hold;
            // that call pauses the lesson and returns without waiting for the popup.
            if (GALLANEXConfigure.NumberQuestionCaseAlreadyLearn % 3 == 0)
            {
                await checkRatingUs();
            }
            // Every fourth counted case pauses free accounts and shows the ads-or-upgrade popup. A
            // 3-second delay comes before polling, and the interstitial follows only if the
            // account is still not Pro afterwards.
            if (GALLANEXConfigure.NumberQuestionCaseAlreadyLearn % 4 == 0)
            {
                if (!GALLANEXConfigure.IsPro)
                {
                    PauseIt();
                    PopupAskViewAdsOrUpgrade popupNeedShare = new PopupAskViewAdsOrUpgrade(false);
                    await PopupNavigation.Instance.PushAsync(popupNeedShare);
                    await Task.Delay(TimeSpan.FromSeconds(3));
                    while (!popupNeedShare.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    if (!GALLANEXConfigure.IsPro)
                    {
                        GALLANEXConfigure.ShowInterstitialUnity(this);
                    }

                }
            }
            // If the rating or ads prompt paused the lesson, the round stops here until the resume
            // button or a later OnAppearing resumes it.
            await WaitPauseIt();
            // Not awaited, so the question is spoken while the popup is shown.
            SpeakNowOfHELP("Do you want to learn new lessons or learn again this lesson?");
            GALLANEXPopupContinueOrBack popupAskContinueOrLearnAgain = new GALLANEXPopupContinueOrBack("Do you want to learn new lessons or learn again?", "New lesson", true,"LEARN AGAIN","");
            await PopupNavigation.Instance.PushAsync(popupAskContinueOrLearnAgain);
            while (!popupAskContinueOrLearnAgain.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            // IsBack, from the LEARN AGAIN button, replays the same case; otherwise a new round
            // starts. Both calls are async void and not awaited, so this round returns as soon as
            // the next one reaches its first await.
            if (popupAskContinueOrLearnAgain.IsBack)
            {
                LearnAgain();

            }
            else
            {
                learnNewQuestionCase();
            }
        }

        /// <summary>
        /// Replays CurrentQuestionCase as two role-play turns without the narration or the slow
        /// versions, then repeats the prompts of learnNewQuestionCase. It raises
        /// NumberQuestionCaseAlreadyLearn but leaves NumberLearn and AlreadyLearnQuestionCase
        /// unchanged.
        /// </summary>
        private async void LearnAgain()
        {
            await WaitPauseIt();
            await Task.Delay(TimeSpan.FromSeconds(1));
            await SpeakNowOfHELP("Now I play the first person and will ask. You will reply:");
            await Task.Delay(TimeSpan.FromSeconds(0.5));
            await SpeakNow(CurrentQuestionCase.User1Content);

            Device.BeginInvokeOnMainThread(() =>
            {
                labUser1Content.IsVisible = false;
                labUser2Content.IsVisible = false;
            });

            IsOnApprearing = true;
            GALLANEXPopupSayIt popupSayItAsSecondPerson = new GALLANEXPopupSayIt(CurrentQuestionCase, CurrentQuestionCase.User2, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, 3);
            await PopupNavigation.Instance.PushAsync(popupSayItAsSecondPerson);
            while (!popupSayItAsSecondPerson.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            IsOnApprearing = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                labUser1Content.IsVisible = true;
                labUser2Content.IsVisible = true;
            });

            await WaitPauseIt();
            await SpeakNowOfHELP("Now you are the one asking and I will answer:");
            Device.BeginInvokeOnMainThread(() =>
            {
                labUser1Content.IsVisible = false;
                labUser2Content.IsVisible = false;
            });
            IsOnApprearing = true;
            GALLANEXPopupSayIt popupSayItAsFirstPerson = new GALLANEXPopupSayIt(CurrentQuestionCase, CurrentQuestionCase.User1, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, 3);
            await PopupNavigation.Instance.PushAsync(popupSayItAsFirstPerson);
            while (!popupSayItAsFirstPerson.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            IsOnApprearing = false;
            await WaitPauseIt();
            await Task.Delay(TimeSpan.FromSeconds(0.5));
            await SpeakNow(CurrentQuestionCase.User2Content);

            Device.BeginInvokeOnMainThread(() =>
            {
                labUser1Content.IsVisible = true;
                labUser2Content.IsVisible = true;
            });

            // Replays count toward the same counter, so the rating and ad prompts follow the same
            // every-3rd and every-4th schedule as new cases.
            GALLANEXConfigure.NumberQuestionCaseAlreadyLearn++;
            if (GALLANEXConfigure.NumberQuestionCaseAlreadyLearn % 3 == 0)
            {
                await checkRatingUs();
            }
            if (GALLANEXConfigure.NumberQuestionCaseAlreadyLearn % 4 == 0)
            {
                if (!GALLANEXConfigure.IsPro)
                {
                    PauseIt();
                    PopupAskViewAdsOrUpgrade popupNeedShare = new PopupAskViewAdsOrUpgrade(false);
                    await PopupNavigation.Instance.PushAsync(popupNeedShare);
                    await Task.Delay(TimeSpan.FromSeconds(3));
                    while (!popupNeedShare.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    if (!GALLANEXConfigure.IsPro)
                    {
                        GALLANEXConfigure.ShowInterstitialUnity(this);
                    }

                }
            }

            await WaitPauseIt();
            SpeakNowOfHELP("Do you want to learn new lessons or learn again this lesson?");
            // This version adds a third button, and IsChooseOther is tested first, so that button
            // takes priority.
            GALLANEXPopupContinueOrBack popupAskContinueOrLearnAgain = new GALLANEXPopupContinueOrBack("Do you want to learn new lessons or learn again?", "New lesson", true, "Learn Again".ToUpper(), "Back to main menu".ToUpper());
            await PopupNavigation.Instance.PushAsync(popupAskContinueOrLearnAgain);
            while (!popupAskContinueOrLearnAgain.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            // Pausing before popping cancels the current speech and leaves isPause set.
            if (popupAskContinueOrLearnAgain.IsChooseOther)
            {
                PauseIt();
                await Navigation.PopAsync();
            }else if (popupAskContinueOrLearnAgain.IsBack)
            {
                LearnAgain();

            }
            else
            {
                learnNewQuestionCase();
            }
        }

        /// <summary>
        /// Returns the learned case with the lowest NumberLearn. The comparison is strict, so among
        /// ties the first in dictionary order wins; counts A=2, B=1, C=1 give B. Returns null when
        /// nothing has been learned.
        /// </summary>
        private GALLANEXQuestionCase getLeastLearnedQuestionCase()
        {
            Dictionary<int, GALLANEXQuestionCase> AlreadyLearn = GALLANEXConfigure.AlreadyLearnQuestionCase;
            if (AlreadyLearn == null || AlreadyLearn.Count == 0)
            {
                return null;
            }
            GALLANEXQuestionCase NeedPractice = AlreadyLearn.FirstOrDefault().Value;
            foreach (KeyValuePair<int, GALLANEXQuestionCase> pair in AlreadyLearn)
            {
                if (pair.Value.NumberLearn < NeedPractice.NumberLearn)
                {
                    NeedPractice=pair.Value;
                }
            }
            return NeedPractice;
        }

        /// <summary>
        /// Runs the review block started from InitOtherThing: up to five rounds, each on the
        /// currently least-learned case. Each round raises that case's NumberLearn, so the next
        /// pick can move on; with A=0 and B=0, round one takes A (now 1) and round two takes B.
        /// </summary>
        private async Task learnAgainQuestionCase()
        {
            Dictionary<int, GALLANEXQuestionCase> AlreadyLearn = GALLANEXConfigure.AlreadyLearnQuestionCase;
            if (AlreadyLearn == null || AlreadyLearn.Count == 0)
            {
                return;
            }
            // The count is capped at the number of learned cases, so 3 learned cases give 3 rounds
            // and 8 give 5.
            int numberLoop = 5;
            if (numberLoop >= AlreadyLearn.Count)
            {
                numberLoop = AlreadyLearn.Count;
            }
            for (int i = 0; i < numberLoop; i++)
            {
                CurrentQuestionCase = getLeastLearnedQuestionCase();
                Device.BeginInvokeOnMainThread(() =>
                {
                    ImageSamle.IsVisible = false;
                    // Unlike a new round, the text has no CASE number prefix and the description
                    // is not translated into the user's language first.
                    labQuestCaseDescription.Text = CurrentQuestionCase.CaseDescription;
                    ImageQuestion.Source = CurrentQuestionCase.Image;
                    labUser1Content.Text = "- " + CurrentQuestionCase.User1Content;
                    labUser2Content.Text = "- " + CurrentQuestionCase.User2Content;
                });
                await WaitPauseIt();
                string CaseDescriptionEnglish = await GALLANEXConfigure.TranslateTo(CurrentQuestionCase.CaseDescription, "auto", "en");

                string User1ContentEnglish = await GALLANEXConfigure.TranslateTo(CurrentQuestionCase.User1Content, "auto", "en");

                string User2ContentEnglish = await GALLANEXConfigure.TranslateTo(CurrentQuestionCase.User2Content, "auto", "en");

                await SpeakNowOfHELP("This is the situation: " + CaseDescriptionEnglish + ". One person said:" + User1ContentEnglish + ". The other replied: " + User2ContentEnglish);
                await WaitPauseIt();
                await Task.Delay(TimeSpan.FromSeconds(1));
                if (GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Choose || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Basic || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Intermediate)
                {
                    await SpeakNowOfHELP("Now I play the first person and will ask. You will reply is:");
                    await SpeakNow(CurrentQuestionCase.User2Content);
                    await SpeakNowOfHELP("Start:");
                }
                else
                {
                    await SpeakNowOfHELP("Now I play the first person and will ask. You will reply.");
                }

                await Task.Delay(TimeSpan.FromSeconds(0.5));

                await SpeakNow(CurrentQuestionCase.User1Content);

                Device.BeginInvokeOnMainThread(() =>
                {
                    labUser1Content.IsVisible = false;
                    labUser2Content.IsVisible = false;
                });
                IsOnApprearing = true;
                GALLANEXPopupSayIt popupSayItAsSecondPerson = new GALLANEXPopupSayIt(CurrentQuestionCase, CurrentQuestionCase.User2, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, 3);
                await PopupNavigation.Instance.PushAsync(popupSayItAsSecondPerson);
                while (!popupSayItAsSecondPerson.IsAnswer)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                IsOnApprearing = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    labUser1Content.IsVisible = true;
                    labUser2Content.IsVisible = true;
                });
                await WaitPauseIt();
                if (GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Choose || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Basic || GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.Intermediate)
                {
                    await SpeakNowOfHELP("Now you are the one asking and I will answer. The question is:");
                    await SpeakNow(CurrentQuestionCase.User1Content);
                    await SpeakNowOfHELP("Start:");
                }
                else
                {
                    await SpeakNowOfHELP("Now you are the one asking and I will answer.");
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    labUser1Content.IsVisible = false;
                    labUser2Content.IsVisible = false;
                });
                IsOnApprearing = true;
                GALLANEXPopupSayIt popupSayItAsFirstPerson = new GALLANEXPopupSayIt(CurrentQuestionCase, CurrentQuestionCase.User1, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, 3);
                await PopupNavigation.Instance.PushAsync(popupSayItAsFirstPerson);

                while (!popupSayItAsFirstPerson.IsAnswer)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                IsOnApprearing = false;

                await Task.Delay(TimeSpan.FromSeconds(0.5));

                await SpeakNow(CurrentQuestionCase.User2Content);

                Device.BeginInvokeOnMainThread(() =>
                {
                    labUser1Content.IsVisible = true;
                    labUser2Content.IsVisible = true;
                });


                // The bookkeeping matches learnNewQuestionCase, but NumberQuestionCaseAlreadyLearn
                // is not raised, so review rounds trigger no rating, practice or ad prompts.
                CurrentQuestionCase.NumberLearn = CurrentQuestionCase.NumberLearn + 1;

                Dictionary<int, GALLANEXQuestionCase> newListQuestionCase = GALLANEXConfigure.AlreadyLearnQuestionCase;
                if (!newListQuestionCase.ContainsKey(CurrentQuestionCase.CaseId))
                {
                    newListQuestionCase.Add(CurrentQuestionCase.CaseId, CurrentQuestionCase);
                    GALLANEXConfigure.AlreadyLearnQuestionCase = newListQuestionCase;
                }
                else
                {
                    newListQuestionCase[CurrentQuestionCase.CaseId] = CurrentQuestionCase;
                    GALLANEXConfigure.AlreadyLearnQuestionCase = newListQuestionCase;
                }

                await WaitPauseIt();
                // "Continue" is said only between rounds, not after the last one.
                if (i < numberLoop - 1)
                {
                    await Task.Delay(TimeSpan.FromSeconds(0.5));
                    await SpeakNowOfHELP("Continue");
                }
            }
        }



        /// <summary>
        /// AutoPlay is off and MediaOpened rewinds the video, so setting the source in
        /// InitOtherThing does not start playback; within this page only StartMediaAfterSomeSeconds
        /// calls Play.
        /// </summary>
        public GALLANEXStudyCase()
        {
            InitializeComponent();
            MediaPlay.AutoPlay = false;
            MediaPlay.MediaOpened += MediaPlay_MediaOpened;
        }

        /// <summary>
        /// Waits 300 ms after the media opens, then stops it and rewinds to the start.
        /// </summary>
        private async void MediaPlay_MediaOpened(object sender, EventArgs e)
        {
            await Task.Delay(300);
            this.MediaPlay.Stop();
            this.MediaPlay.Position = TimeSpan.Zero;
        }
        /// <summary>
        /// The first appearance starts the session through InitOtherThing; later ones resume the
        /// lesson unless a speaking popup has set IsOnApprearing.
        /// </summary>
        protected override void OnAppearing()
        {
            // Speech from the GALLANEXLeaning page is cancelled only when switching in from
            // outside, that is, while the flag is still false.
            if (!GALLANEXConfigure.IsOnPracticeTab)
            {
                GALLANEXConfigure.IsOnPracticeTab = true;
                GALLANEXConfigure.CancelSpeech(GALLANEXLeaning.cts);
            }
            
            base.OnAppearing();
            // The character image is shown only when subtitles are off.
            ImageNhanVat.IsVisible = !IsUseSubtitle;
            if (isJustOpen)
            {
                isJustOpen = false;
                InitOtherThing();
            }
            else
            {
                if (!IsOnApprearing)
                {
                    ResumeIt();
                }
                
            }
        }
        /// <summary>
        /// Speech stops whenever the page disappears. The lesson is also paused unless a speaking
        /// popup is open, so the chain waits at its next WaitPauseIt until the page reappears.
        /// </summary>
        protected override void OnDisappearing()
        {
            GALLANEXConfigure.CancelSpeech(cts);
            base.OnDisappearing();
            if (!IsOnApprearing)
            {
                PauseIt();
            }
                
            
        }

        /// <summary>
        /// Starts the session: loads the case pool, picks a teacher and video, and greets the
        /// learner. On the very first session it gives the two study principles, then offers a
        /// review of learned cases and starts the first new round. An exception in the try block
        /// ends start-up silently, and its message is only copied into a local.
        /// </summary>
        public async void InitOtherThing()
        {
            GALLANEXConfigure.SendLogToServer("Start Study Case", "");

            // The resume button's label is translated into the user's language once, at start.
            butResume.Text = await GALLANEXConfigure.TranslateTo(butResume.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);

            await WaitPauseIt();
            // LoadQuestionCase is async void and not awaited, so QuestionCaseList is replaced
            // whenever GetQuestionCase finishes; getNewQuestionCase later reads whatever the
            // static list holds by then.
            LoadQuestionCase();


            try
            {
                // The teacher chosen here supplies modelLocate, the voice used by SpeakNow and by
                // the speaking popups.
                GALLANEXChatList.viewModel.consultCase.modelChoose = ViewModels.GALLANEXLocationHandle.getAnyTeacher(true);

                // Setting the source opens the media, and the MediaOpened handler then stops and
                // rewinds it.
                MediaPlay.Source = "ms-appx:///" + GALLANEXChatList.viewModel.consultCase.ModelAIVideo;

                MediaPlay.Position = TimeSpan.Zero;
                this.MediaPlay.Stop();


                // Greets the learner by name in Korean with the teacher's voice.
                await SpeakNow("안녕하세요, " + GALLANEXChatList.viewModel.consultCase.NameOfHuman);
                await WaitPauseIt();

                string Welcome = "";
                if (!IsUseSubtitle)
                {
                    Welcome = "In order for you to understand the lesson well, I will translate it into your language as needed.";
                }
                else
                {
                    Welcome = "";
                }

                // With subtitles on, Welcome is empty: the split gives one empty piece, the chunk
                // becomes "." of length 1, which is not over 1, so nothing is spoken.
                await SpeakNowOfHELP(Welcome);
                await WaitPauseIt();

                GALLANEXPopupContinueOrBack popupAsk;
                // Only the very first session, with the counter still at 0, hears the two
                // principles, each confirmed through an OK popup.
                if (GALLANEXConfigure.NumberQuestionCaseAlreadyLearn == 0)
                {
                    await WaitPauseIt();
                    await SpeakNowOfHELP("To study effectively and speak Korean fluently, there are 2 important principles you need to keep in mind.");
                    await WaitPauseIt();
                    // Not awaited, so the explanation plays while its popup is shown.
                    SpeakNowOfHELP("First: Learn vocabulary by situation. Don't learn by translating each word into your language. Because you will forget most of it after 24 hours as well as difficult to apply in practice. The best way is to learn by situation. This method will help you understand usage, context and easy to speak fluently.");
                    popupAsk = new GALLANEXPopupContinueOrBack("Learn vocabulary by situation/ context.", "OK", false, "LEARN AGAIN", "");
                    await PopupNavigation.Instance.PushAsync(popupAsk);
                    while (!popupAsk.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    await WaitPauseIt();
                    SpeakNowOfHELP("Second: Practice listening and speaking as much as you can. Don't focus too much on grammar. Because focusing too much on grammar will inadvertently interfere with the communication process, making you shy. Just speak confidently. Listening and speaking a lot will form a reflex. Gradually you will feel more confident in Korean conversations.");
                    popupAsk= new GALLANEXPopupContinueOrBack("Practice listening and speaking as much as you can. Don't focus too much on grammar.", "OK", false, "LEARN AGAIN", "");
                    
                    await PopupNavigation.Instance.PushAsync(popupAsk);
                    while (!popupAsk.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                }
                
                await WaitPauseIt();

                Dictionary<int, GALLANEXQuestionCase> AlreadyLearn = GALLANEXConfigure.AlreadyLearnQuestionCase;
                // Offered only when something has been learned. The yes button leaves IsBack false
                // and runs the whole review block before the new lesson begins.
                if (AlreadyLearn != null && AlreadyLearn.Count > 0)
                {
                    await SpeakNowOfHELP("Do you want to review some lessons already learned.");
                    popupAsk = new GALLANEXPopupContinueOrBack("Do you want to review the lessons already learned?", "Yes, please", true, "No thanks", "");
                    await PopupNavigation.Instance.PushAsync(popupAsk);
                    while (!popupAsk.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    if (!popupAsk.IsBack)
                    {
                        await learnAgainQuestionCase();
                    }

                }

                await WaitPauseIt();
                await SpeakNowOfHELP("Now let's start today's lesson. I will give situations, we will practice asking and answering according to that situation. This is the best way for you to learn words and practice Korean reflexes. Are you ready?");
                
                // Whichever button is pressed, the new lesson starts once the popup is answered.
                GALLANEXPopupContinueOrBack popupAskReady = new GALLANEXPopupContinueOrBack("Are you ready?", "I'm ready", false, "LEARN AGAIN", "");
                await PopupNavigation.Instance.PushAsync(popupAskReady);
                while (!popupAskReady.IsAnswer)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }

                // Not awaited; learnNewQuestionCase then runs on its own and starts every
                // following round.
                learnNewQuestionCase();

            }
            catch (Exception ex)
            {
                var a = ex.Message;

            }

        }

        /// <summary>
        /// Unawaited fetch that swaps in the static list when the task completes.
        /// </summary>
        private async void LoadQuestionCase()
        {
            QuestionCaseList = await GALLANEXConfigure.GetQuestionCase();
        }

        /// <summary>
        /// Asks for a rating when the DontAskMore preference is still 0 and at least 3 cases are
        /// learned. It pauses the lesson and pushes the popup but does not wait for an answer, so
        /// the lesson stays paused until resumed. It returns true when the popup was shown and
        /// false otherwise, including after an exception.
        /// </summary>
        public async Task<bool> checkRatingUs()
        {
            try
            {

                if (Preferences.Get("DontAskMore", 0) == 0)
                {
                    if (GALLANEXConfigure.AlreadyLearnQuestionCase.Count >= 3)
                    {
                        PauseIt();
                        GALLANEXPopupRateUs popupRateUs = new GALLANEXPopupRateUs();
                        await PopupNavigation.Instance.PushAsync(popupRateUs);
                        return true;

                    }
                }
                
            }
            catch { }

            return false;
        }


        /// <summary>
        /// Callers do not await this, so playback starts after the delay while speech is already
        /// under way; callers stop and rewind the video when their chunk finishes.
        /// </summary>
        private async void StartMediaAfterSomeSeconds(double timeWait = 0.45)
        {
            await Task.Delay(TimeSpan.FromSeconds(timeWait));
            this.MediaPlay.Position = TimeSpan.Zero;
            this.MediaPlay.Play();
        }

        /// <summary>
        /// Speaks Korean text with the chosen teacher's voice. It cancels any speech in progress,
        /// waits 500 ms and while the lesson is paused, then installs a new token. Text is split at
        /// '.' and sent in chunks that exceed 150 characters or end the text. Sentences of 100 and
        /// 80 characters give 101 characters after the first, which is not over 150, so both go out
        /// together as one 182-character chunk.
        /// </summary>
        public async Task SpeakNow(string content)
        {

            try
            {
                ToRepeat = content;
                GALLANEXConfigure.CancelSpeech(cts);
                await Task.Delay(500);
                await WaitPauseIt();

                // A later SpeakNow or SpeakNowOfHELP call replaces cts, and this loop then stops
                // before its next chunk; a cancel without a replacement does not trip this check.
                cts = new CancellationTokenSource();
                var currentToken = cts;

                string[] SentenceList = content.Split(new char[] { '.' });
                string needSpeechContent = "";
                for (int i = 0; i < SentenceList.Length; i++)
                {
                    if (!currentToken.Equals(cts))
                    {
                        break;
                    }
                    // Each piece gets its '.' back. Text ending in '.' leaves a final empty piece:
                    // "Hi. Bye." builds "Hi. Bye.." at the last index, and if the earlier pieces
                    // were already sent, that lone "." is too short to send.
                    needSpeechContent += SentenceList[i] + ".";
                    if (needSpeechContent.Length > 150 || (i == SentenceList.Length - 1 && needSpeechContent.Length > 1))
                    {
                        // Starts the teacher video 0.45 s from now, while this chunk is being
                        // spoken.
                        StartMediaAfterSomeSeconds(0.45);

                        await GALLANEXConfigure.SpeakNow(needSpeechContent, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, cts);
                        needSpeechContent = "";
                        this.MediaPlay.Stop();
                        this.MediaPlay.Position = TimeSpan.Zero;
                        // A 0.6 s gap separates chunks.
                        await Task.Delay(TimeSpan.FromSeconds(0.6));
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Speaks instructions meant for the learner, using the same chunking and token checks as
        /// SpeakNow. Without subtitles, each chunk is translated and spoken in the user's language
        /// while the talking GIF shows. With subtitles, the translation appears as a toast and the
        /// English chunk is spoken with the teacher's voice. The idle image is restored once the
        /// loop ends.
        /// </summary>
        public async Task SpeakNowOfHELP(string content)
        {

            try
            {
                ToRepeat = content;
                GALLANEXConfigure.CancelSpeech(cts);
                await Task.Delay(500);
                await WaitPauseIt();
                if (!IsUseSubtitle)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ImageNhanVat.Source = "noichuyen.gif";
                    });
                }

                cts = new CancellationTokenSource();
                var currentToken = cts;

                string[] SentenceList = content.Split(new char[] { '.' });
                string needSpeechContent = "";
                for (int i = 0; i < SentenceList.Length; i++)
                {
                    if (!currentToken.Equals(cts))
                    {
                        break;
                    }
                    needSpeechContent += SentenceList[i] + ".";
                    if (needSpeechContent.Length > 150 || (i == SentenceList.Length - 1 && needSpeechContent.Length > 1))
                    {
                        // The video waits 1 s here, against 0.45 s in SpeakNow.
                        StartMediaAfterSomeSeconds(1);
                        if (IsUseSubtitle)
                        {
                            GALLANEXConfigure.ShowToast(this, await GALLANEXConfigure.TranslateTo(needSpeechContent, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage));
                            await GALLANEXConfigure.SpeakNow(needSpeechContent, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, cts);
                        }
                        else
                        {
                            await GALLANEXConfigure.SpeakByUserLanguage(await GALLANEXConfigure.TranslateTo(needSpeechContent, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage), cts);
                        }
                        needSpeechContent = "";
                        this.MediaPlay.Stop();
                        this.MediaPlay.Position = TimeSpan.Zero;
                        await Task.Delay(TimeSpan.FromSeconds(0.6));

                    }
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    ImageNhanVat.Source = "NhanVatImLang.png";
                });

            }
            catch
            {

            }
        }

        /// <summary>
        /// Shows the XP image for one second and then hides it; callers do not wait for it.
        /// </summary>
        private async void ShowAddXP()
        {
            ImageAddXP.IsVisible = true;
            await Task.Delay(TimeSpan.FromSeconds(1));
            ImageAddXP.IsVisible = false;


        }

        


        /// <summary>
        /// Opens the translation popup on GALLANEXConfigure.AiHistory in the user's language and
        /// waits for an answer; the lesson is not paused meanwhile.
        /// </summary>
        private async void ButHelp_Clicked(object sender, EventArgs e)
        {
            string ChangeTo = GALLANEXChatList.viewModel.consultCase.UserLanguage;


            GALLANEXPopupTranslate popupTranslate = new GALLANEXPopupTranslate(GALLANEXConfigure.AiHistory,ChangeTo);
            await PopupNavigation.Instance.PushAsync(popupTranslate);
            while (!popupTranslate.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// Waits for the level popup to be answered; the lesson is not paused meanwhile.
        /// </summary>
        private async void butShowChangeLevel_Clicked(object sender, EventArgs e)
        {
            GALLANEXPopUpChooseLevel popupChooseLevel = new GALLANEXPopUpChooseLevel();
            await PopupNavigation.Instance.PushAsync(popupChooseLevel);

            while (!popupChooseLevel.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// After an accepted purchase offer, the remaining-question data is refreshed through
        /// CheckAndUpdateQuestionRemainFORCE.
        /// </summary>
        private async void butUpgrade_Clicked(object sender, EventArgs e)
        {
            GALLANEXPopupAskBuyPro askBuPro = new GALLANEXPopupAskBuyPro(false);
            await PopupNavigation.Instance.PushAsync(askBuPro);

            while (!askBuPro.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            if (askBuPro.IsAccept)
            {
                GALLANEXConfigure.CheckAndUpdateQuestionRemainFORCE();
            }
        }

        /// <summary>
        /// Translates the tapped chat item's text into the user's language and speaks it with
        /// UserLocate, passing the shared cts as the lesson speech does. IsTranslating drops taps
        /// that arrive in the meantime.
        /// </summary>
        private async void TranslateChatItem_Clicked(object sender, EventArgs e)
        {
            if (IsTranslating)
            {
                return;
            }
            IsTranslating = true;
            var item = ((ImageButton)sender).BindingContext as ViewModels.GALLANEXChatItem;

            string ContentTranslate = item.Content;

            ContentTranslate = await GALLANEXConfigure.TranslateTo(ContentTranslate, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            await GALLANEXConfigure.SpeakNow(ContentTranslate, GALLANEXChatList.viewModel.consultCase.UserLocate, cts);

            IsTranslating = false;
        }

        private void butShare_Clicked(object sender, EventArgs e)
        {
            Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
            {
                Text = "Learn Korean conversation fast and effectively with this application.",
                Title = "Vietnam Speaking Practice",
                Url = GALLANEXConfigure.Extraction.ENGLISH_SHARELINK
            });
        }

        private void butTranslateTip_Clicked(object sender, EventArgs e)
        {

        }

        private void imgAskTalk_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clears a pause set by PauseIt; a round parked in WaitPauseIt continues within about a
        /// second.
        /// </summary>
        private void butResume_Clicked(object sender, EventArgs e)
        {
            ResumeIt();
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The lesson stays paused while the configure popup is open and resumes when it is
        /// answered, even if it had been paused before the popup opened.
        /// </summary>
        private async void butConfigure_Clicked(object sender, EventArgs e)
        {
            PauseIt();
            GALLANEXPopUpConfigure popupConfigure = new GALLANEXPopUpConfigure();
            await PopupNavigation.Instance.PushAsync(popupConfigure, true);
            while (!popupConfigure.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            ResumeIt();
        }
    }
}
