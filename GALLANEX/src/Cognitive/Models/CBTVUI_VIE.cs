/*
 * Supplies random canned chat lines and joke fragments drawn from fixed in-memory string lists.
 * Each public getter hands one list to GetRandomString, which picks an entry uniformly through a
 * single Random instance shared by every call, or returns an empty string when the list is null or
 * empty. GetRandom5Item draws once from each of the five ListVui lists in a fixed order and
 * returns the five picks as one list. All lists are public, static and not readonly, so whatever
 * they hold at call time decides the result, and a change made by any caller shows up in every
 * later pick.
 */
using System;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Collections.Generic;
using static System.Net.Mime.MediaTypeNames;
using Xamarin.Forms;
using System.Net.Http;
using Rg.Plugins.Popup.Services;
using System.Web.Services.Description;

namespace Cognitive.Models
{
    /// <summary>
    /// Holds only static state: the shared Random and the string lists. The runtime initializes
    /// them once, before the type is first used, and they are then kept for the life of the
    /// process. No initializer reads another field, so their textual order does not affect the
    /// values.
    /// </summary>
    public static class CBTVUI_VIE
    {
        /// <summary>
        /// Returns one of the 14 topic prompts in ListHOICHUDETHO. Each prompt has a 1-in-14
        /// chance, and consecutive calls may return the same prompt because nothing remembers
        /// earlier picks.
        /// </summary>
        public static string GetRandomHoiChuDeTho()
        {
            return GetRandomString(ListHOICHUDETHO);
        }
        /// <summary>
        /// Draws from ListTaiSanGiauCo, which holds 31 entries with one of them listed twice. That
        /// entry therefore comes back with probability 2/31, while every other entry has 1/31.
        /// </summary>
        public static string GetTaiSanGiauCo()
        {
            return GetRandomString(ListTaiSanGiauCo);
        }

        /// <summary>
        /// Reads ListCHOLAMTHO, the same list GetRandomChoTraLoiTho reads. The two methods
        /// therefore return from an identical set of poem-waiting messages with the same odds.
        /// </summary>
        public static string GetRandomChoTraLoiBangTho()
        {
            return GetRandomString(ListCHOLAMTHO);
        }
        /// <summary>
        /// Picks from the 28 entries of ListBatDongSanGiauCo. Besides property types, these include
        /// a few vehicles, so a caller cannot assume the result names a building.
        /// </summary>
        public static string GetBatDongSanGiauCo()
        {
            return GetRandomString(ListBatDongSanGiauCo);
        }
        /// <summary>
        /// Returns one of the nine "poem is coming" lines in ListDangRanTho. The first and last
        /// lines are worded almost the same but are distinct strings, so each keeps its own 1-in-9
        /// chance.
        /// </summary>
        public static string GetRandomDangRanTho()
        {
            return GetRandomString(ListDangRanTho);
        }
        /// <summary>
        /// The greetings contain the literal tokens ABC and ADF, which this method returns
        /// unchanged. The entertainment note is concatenated after every pick. If ListXinChaoLamTho
        /// is empty, the random part is "" and the result is just the note, starting with ".
        /// Note:".
        /// </summary>
        public static string GetRandomXinChaoLamTho()
        {
            return GetRandomString(ListXinChaoLamTho) + ". Note: this chat content is only for your relaxation, entertainment and laughter.";
        }

        /// <summary>
        /// Draws one of the 12 "come back later or upgrade" messages in ListQUAYLAISAU. The method
        /// does not check any upgrade state itself; it only picks text.
        /// </summary>
        public static string GetRandomQuayLaiSau()
        {
            return GetRandomString(ListQUAYLAISAU);
        }

        /// <summary>
        /// Every entry in ListXINLOIDENBANGTHO ends with a colon, so the returned apology reads as
        /// a lead-in that expects the poem text to follow it.
        /// </summary>
        public static string GetRandomXinLoiBangTho()
        {
            return GetRandomString(ListXINLOIDENBANGTHO);
        }

        /// <summary>
        /// Returns a message about showing ads, taken from ListXEMQUANGCAO. The method does not
        /// show or track ads; it only picks the wording.
        /// </summary>
        public static string GetRandomXemQuangCao()
        {
            return GetRandomString(ListXEMQUANGCAO);
        }

        /// <summary>
        /// Returns one of the ten fallback replies in ListKHONGTRALOIDUOC. Each says the question
        /// could not be answered and asks for another one.
        /// </summary>
        public static string GetRandomKhongTraLoiDuoc()
        {
            return GetRandomString(ListKHONGTRALOIDUOC);

        }
        /// <summary>
        /// Picks from the 20 follow-up prompts in ListHOITHEM, which invite the user to ask the
        /// next question.
        /// </summary>
        public static string GetRandomHoiThem()
        {
            return GetRandomString(ListHOITHEM);

        }
        /// <summary>
        /// Returns a lead-in from ListTRALOITHO. Each of its 20 entries ends with a colon, so the
        /// poem is expected to be appended right after the returned text.
        /// </summary>
        public static string GetRandomTraLoiBangTho()
        {
            return GetRandomString(ListTRALOITHO);

        }
        /// <summary>
        /// Reads ListCHOLAMTHO, just as GetRandomChoTraLoiBangTho does. Either method yields the
        /// same ten waiting messages.
        /// </summary>
        public static string GetRandomChoTraLoiTho()
        {
            return GetRandomString(ListCHOLAMTHO);

        }

        /// <summary>
        /// One generator serves every getter and GetRandom5Item. Successive picks therefore advance
        /// a single pseudo-random sequence instead of each call starting a fresh generator. The
        /// order in which callers ask decides which value each pick receives.
        /// </summary>
        static readonly Random random = new Random();

        /// <summary>
        /// Public so that callers can also draw from their own lists. It never changes the list and
        /// returns a reference to an element that is already in it.
        /// </summary>
        public static string GetRandomString(List<string> strings)
        {
            // The guard matters because Random.Next(0, 0) returns 0, and indexing an empty list at
            // 0 would throw. Both a null list and an empty list map to "" instead.
            if (strings == null || strings.Count == 0)
            {
                return "";
            }

            // Next(0, Count) excludes the upper bound. For the 74-entry ListVui1 it yields an
            // index from 0 to 73, so every position, including the last, is reachable and none is
            // out of range.
            return strings[random.Next(0, strings.Count)];
        }

        /// <summary>
        /// Always returns a new list of exactly five strings. The slot count does not depend on the
        /// source lists: an empty or null source gives "" in its slot, and the list is not
        /// shortened.
        /// </summary>
        public static List<string> GetRandom5Item()
        {
            List<string> items = new List<string>();
            // The five draws are independent and run in list order 1 through 5. Each one consumes
            // the next value from the shared Random.
            string item1 = CBTVUI_VIE.GetRandomString(ListVui1_VIE);
            string item2 = CBTVUI_VIE.GetRandomString(ListVui2_VIE);
            string item3 = CBTVUI_VIE.GetRandomString(ListVui3_VIE);
            string item4 = CBTVUI_VIE.GetRandomString(ListVui4_VIE);
            string item5 = CBTVUI_VIE.GetRandomString(ListVui5_VIE);
            // Insertion order fixes the meaning of each index: index 0 comes from ListVui1_VIE and
            // index 4 from ListVui5_VIE. Callers relying on the positions must keep this order.
            items.Add(item1);
            items.Add(item2);
            items.Add(item3);
            items.Add(item4);
            items.Add(item5);
            return items;
        }

        #region [DANH SÁCH KEY VUI VIE]


        /// <summary>
        /// Holds 74 entries. "Ruby" and "Noble" each appear twice, so each has a 2/74 chance
        /// instead of 1/74. The trailing comma after the last item is allowed in a C# collection
        /// initializer and adds no element.
        /// </summary>
        public static List<string> ListVui1_VIE = new List<string>
        {
            "Rose", "Orchid", "Love", "Diamond", "Crystal", "Ruby", "Pearl", "Morning Dew", "Sunset", "Moonlight", "Meteor", "Butterfly", "Dawn", "Sun", "Swan", "Sapphire", "Ruby", "Platinum", "Tulip", "Lotus", "Chrysanthemum", "Apricot Blossom", "Peach Blossom", "Phoenix", "Light", "Flame", "Perfume", "Silk", "Wind Clouds", "Mist", "Morning Sun", "Wind", "Water Drops", "Drizz", "Rainbow", "Raindrops", "Fragrance", "Painting", "Gems", "Sea", "River", "Mountains", "Desert", "Sky", "Planet", "Universe", "Fountain", "Coast", "Flower Garden", "Field", "Crown", "Treasure", "Hermes Bag", "Rolex Watch", "Symphony", "Adventure", "Wonder", "First Class", "Exquisite", "Splendid", "Precious", "Noble", "Exuberant", "Noble", "Elegant", "Top notch", "Sophisticated", "Flashy", "Aristocratic", "Royal", "Upper class", "Mysterious", "Palace", "Castle",
        };

        /// <summary>
        /// Phrases for slot 1 of GetRandom5Item. Several entries repeat, for example "Sky full of
        /// stars", "Secret Garden" and "Cool breeze", and each repeat raises that phrase's odds in
        /// proportion.
        /// </summary>
        public static List<string> ListVui2_VIE = new List<string>
        {
            "Everlasting love", "Full of happiness", "The fragrant flower", "Great dream", "Magical Sun", "Sky full of stars", "Full Moonlight", "Wind blowing", "Floating white clouds", "Glitter drops of morning dew", "Summer Showers", "Peaceful River", "Leaf falls gently", "The sound of birds chirping", "Brilliant flower garden", "Bustling spring", "Golden Autumn", "Warm winter", "The vast blue sea", "Waves crashing on the sandy shore", "Hands in harmony", "Sweet kiss", "Warmly hug",
            "Blue eyes look at each other", "Whispers of love", "A romantic scenery", "The handwriting of love", "Peaceful evening", "Life to the fullest", "Radiant Dawn", "Filled sunset", "Happy Moments", "The moon is shining late at night", "Warm spring sunshine", "Dream trip", "Infinite Faith", "Journey of Love", "Fateful Encounter", "Emotion", "Tough friendship", "Deep first love", "Whispers of the Wind", "The color of flowers blooming", "The Taste of Love", "Love poem", "Flower field", "Cottage", "Horse hooves in the field", "Pure beauty", "Vitality", "Warm Fire", "Hearts beat together", "Love Painting", "Quiet hidden corner", "Winter Sonata", "Love Garden", "Childhood kite", "Dance under the moonlight", "Sweet memories", "Promise Together", "Peaceful feeling", "Flower Dream", "Secret Garden", "Love song", "Summer Rain", "Flawless beauty", "Morning Sunbeam", "Shadow of innocence", "Cool breeze", "The Call of Nature", "Eternal fidelity", "Predestined relationship",
            "Color of life", "Wonderful adventure", "Deep understanding", "Sweet voice", "Shimmering lights", "The Fragrance of Memory", "sweet youth", "Time clock", "The peaceful sound of flapping wings", "Flower of Friendship", "Sweet wishes", "The fervor of passion", "Sunshine smile", "The first day we met", "Peaceful place to return home", "Yellow light", "Sky full of stars", "The wind blows gently", "The sound of rain falling", "The river reflects the moonlight", "Sparkling Lake", "Peaceful night", "Heart-shaped cloud", "Lovely silhouette", "Song of the Ocean Waves", "Petals flying in the wind", "Clear laughter", "The Scent of Summer", "Crescent moon", "The gentle color of flowers", "Warm pink fire", "Silent moonlit night", "The hazy fog", "Gentle morning sunshine", "The lingering rose", "A gentle lullaby", "Shimmering Sunbeams", "Angel's Tears", "Green fields", "Autumn Eyes", "Sweet lips", "Soft curves", "Dreamy scenery", "Sunny smile", "Cool breeze", "Red lips", "Kiss under the moon", "The clenched fist", "The picture of nature", "Melodious music", "Fairy tail", "Severe nostalgia", "Dream Shadow", "Loving arms", "A whisper in the ear", "Glistening eyes", "Morning Rays", "Lucky Star", "Dream Adventure", "Rainbow after the rain", "Breath of Spring", "Lovely figure", "Faint tears", "Brilliant Dawn", "Souls in harmony", "Blue Dream", "The sky is so high", "Falling petals",
            "Distant horizon", "Enchanting smile", "Mysterious eyes", "Fresh bouquet of flowers", "Moments of infatuation", "Heart beats slowly", "Footprint on the sand", "Sunset on the Hill", "Lanterns on the Street", "Butterfly wings lightly perch", "Summer Nap", "The vast night", "The sound of cicadas chirping", "Wild Night Scent", "The aroma of old books", "Little house by the stream", "The Passion of Love", "Dew drops on leaves", "Secret Garden", "The flickering firelight", "Quiet scene", "Cold winter night", "Love Rain", "The red color of the sunset", "Autumn leaves fall", "Love Song"
        };

        /// <summary>
        /// Feeds slot 2 of GetRandom5Item with cause or deed phrases. Duplicates such as "Defending
        /// justice", "Facing danger" and "Exposing the Crime" are counted once per occurrence when
        /// picking.
        /// </summary>
        public static List<string> ListVui3_VIE = new List<string>
        {
            "Not yielding to adversity", "Coping with difficulties", "Defending justice", "Love humanity", "Compassion and charity", "Fighting for peace", "Overcoming challenges", "Helping the weak", "Save victims", "Advocate the truth", "Against injustice", "Try non-stop", "Save people in trouble", "Sacrifice for others", "Against oppression", "Defending freedom", "Stand firm in the storm", "Fighting for justice", "Facing danger", "Spread love", "Promoting gender equality", "Lifting up others", "Inspiration", "Stand up for",
            "Teaching tirelessly", "Fighting social evils", "Exposing the Crime", "Protecting consumer rights", "Fight against poverty", "Encourage creativity", "Protecting women's rights", "Ecosystem Restoration", "Promoting social justice", "Rise from difficulties", "Animal protection", "Helping the poor", "Support for disabled people", "Confronting corruption", "Fighting Crime", "Peace keeping", "Protect consumers", "Crime Prevention", "Defending justice", "Exposing the Crime", "Facing danger", "Rescue during floods", "Rescue the hostage", "Against violence", "Fight for democracy", "Against injustice", "Save wild animals", "Supporting people with disabilities", "Bringing the truth to light", "Anti-discrimination", "Supporting lonely elderly people", "Disease Prevention", "Poverty reduction", "Fighting for justice", "Spread love", "protect others", "Supporting the poor", "Building solidarity", "Oppose human trafficking", "Anti-racism", "Fight for the truth", "Fight against deforestation", "Protecting children's rights"
        };

        /// <summary>
        /// Feeds slot 3 of GetRandom5Item. String comparison is not involved in picking, so
        /// "Shoeshine" and "shoeshine" are separate entries. Repeated items such as "Homeless" and
        /// "Clean the toilet" weigh more.
        /// </summary>
        public static List<string> ListVui4_VIE = new List<string>
        {
            "suck the toilet", "Mendicity", "Homeless", "Clean the toilet", "Trash", "Waiter", "Porters", "Shoeshine", "Accessories", "Collecting waste", "Cleaning", "Pushing the garbage truck", "Riding a cyclo", "Lottery tickets", "Running a motorbike taxi",
            "Leaflets", "Collecting bottles and scraps", "Scrap Picking", "Wash dishes for hire", "Sell candy", "shoeshine", "Catching dog poop", "Cleaning the pig pen", "Picking up chicken shit", "Taking cat shit", "Duck herding", "Herd", "Stay here", "O sin", "Debt collection", "Sweeping the pigsty", "Washing rags", "Clean the toilet", "Garbage collection", "Go catch snails",
            "Pick up beer cans", "Collecting bottles and scraps", "Loading at the market", "Collect leftover food", "Raising boars", "Selling condoms", "Running a motorbike taxi", "Drug trafficking", "Selling Ecstasy", "Fire dancing", "Sexy dancing", "Sell stir-fried tripe with melon", "Race with dogs", "sleep under the bridge", "Rag", "Poverty is falling to the ground", "Hungry and wandering", "Begging in the market", "Debt inundated", "Homeless", "Dog trainer"
        };

        /// <summary>
        /// Last slot of GetRandom5Item. "Toilet" appears several times in different letter cases,
        /// and "Sewage" appears twice, so these come up more often than single entries.
        /// </summary>
        public static List<string> ListVui5_VIE = new List<string>
        {
            "toilet", "Jerry", "Sewage", "Chicken manure", "Cow dung", "Dog Poop", "Pig Dung", "Cat Shit", "Urine", "Trash can", "Landfills", "Stink", "Sewage", "Human excrement", "Rag", "Waste", "Vermin", "Unpleasant smell", "Poor mites", "Suffering like a dog",
            "Stupid as cattle", "As fat as a pig", "Tough as a buffalo", "Pig Shit Flower", "Rat shit", "Mendicity", "Homeless", "Toilet", "Defecated", "Toilet", "Condom", "Bald", "Stupid face", "The hair grows profusely", "get diarrhea", "constipated", "tattered loincloth", "debted like a god", "dropping dirty bombs", "scabby buttocks", "hemorrhoids"
        };

        /// <summary>
        /// Twenty follow-up questions returned by GetRandomHoiThem. Each has a 1-in-20 chance per
        /// call.
        /// </summary>
        public static List<string> ListHOITHEM = new List<string>
        {
            "What else do you want to exploit from this super giant brain?", "Are you ready for the next battle of wits?", "Are there any other riddles to test my skills?", "What else do you want to ask or should I go recharge first?", "Now is the time when you can ask me anything, including recipes!", "Are there any other questions for me to clarify?", "Continue the fun? Throw me another question!", "I have a lot of free time, don't hesitate to ask!", "Is there anything on your mind? Show it here!", "Is there anything else you want to ask? I'll give you a good answer.", "You're asking a question I can't answer!", "I'm super smart, challenge me!", "What will your next question be?", "Do you dare to ask anything else?", "If you still have questions, don't hesitate, I'm ready!", "What do you want me to advise on? Even about love.", "Do you want to continue this 'question and answer' game? I have a lot of answers!", "Ask, don't be shy! I won't bite.", "Is there anything else you want to explore?", "What's your next question? Throw it at me!"
        };

        /// <summary>
        /// The colon-terminated lead-ins for GetRandomTraLoiBangTho. Any entry added here should
        /// keep the trailing colon so the text that follows still reads as the answer.
        /// </summary>
        public static List<string> ListTRALOITHO = new List<string>
        {
            "My response will be a poem for you:", "I will answer you through verses:", "Allow me to respond by composing a poem:", "Hear me answer you through a poem:", "My response to you will be expressed through poetry:", "I will use poetry to answer you:", "A poem will be my way of answering you:", "Let poetry be the language of my answer:", "Your words will be answered by me in poetry:", "I will use the rhyme of poetry to express my thoughts:", "Now I will respond to the poem, preparing my soul to listen to each soaring word:", "Let my poetic response fascinate you, prepare yourself:", "I will answer you with a dreamy poem:", "Let me answer you in poetry:", "I will answer you with poetry to take you into the dream world:", "Your answer will be a colorful poem:", "Ready for a little daydreaming? My response will take you into the world of poetry:", "Pull your chair closer, prepare to hear my sweet poetic response:", "I will answer you through poetry, where each word is like a pleasant musical note:", "I would like to write an idle poem to answer you:"
        };
        /// <summary>
        /// Ten waiting messages that match ListCHOLAMTHO one for one, worded about an answer
        /// instead of a poem.
        /// </summary>
        public static List<string> ListCHOTRALOI = new List<string>
        {
            "Wait a minute, I'm racking my brain for your answer!", "Wait a minute, your answer is in the process of fermenting.", "The answer is being pressed, please wait a moment!", "Wait a minute... I'm pushing for the answer... It's almost out", "Wait a minute, I'm in the lab creating your answer.", "The answer is being baked, please wait a moment to get it!", "Wait a minute, the answer is being exaggerated!", "Filtering answers out of the system, please wait.", "Wait a moment, I'm trying to fish for an answer in the ocean of thoughts.", "Your answer is on its way, stuck at an intersection somewhere."
        };




        /// <summary>
        /// Fallback replies for GetRandomKhongTraLoiDuoc. An entry appended at runtime becomes
        /// pickable on the next call, because the count is read on every draw.
        /// </summary>
        public static List<string> ListKHONGTRALOIDUOC = new List<string>
        {
            "Oops! My artificial brain just slipped, ask another question, I'll run the program again!", "Oh my god, your question is confusing me! Let's try something else, maybe I'll be more alert!", "Error! The system I'm maintaining is as fast as making instant noodles, please change your question!", "I'm having temporary brain flu, please try a new question, let me refresh my memory.", "Whoa, that sentence distracted me! Give me another sentence, I promise to be more serious.", "Sorry, my intelligence just ran out of battery, give me another question and I'll recharge and answer right away.", "Your question is killing me, give me something easier!", "An error occurred, please ask me something else. I will try to give you an answer", "That sentence makes me dizzy, let's change the wind to another sentence, I will answer faster than the wind!", "Oh, couldn't get the data for that question. Can you try another one? Surely I'll run more smoothly this time!"
        };
        /// <summary>
        /// Ad-related messages for GetRandomXemQuangCao. Several entries are split across separate
        /// source lines; line breaks inside the initializer do not change the list.
        /// </summary>
        public static List<string> ListXEMQUANGCAO = new List<string>
        {
            "Sorry! But ads keep this application from being 'hungry'. Or if you don't want to encounter surprises, upgrade it to make it smoother!", "Sorry I had to show an ad to earn milk. If you don't like it, please upgrade!", "Sorry for bothering you with ads! If you feel ads are your enemy, then choose to upgrade!",
            "Sorry, but I have to advertise to earn milk to feed my baby! If not, you can spend a little money to 'chase' the ads away for free!",
            "Sorry to have to show ads to help me contribute to this app's 'survival' fund! Or just a little extra so no one bothers you anymore.", "Please watch the ads to help keep this app from crashing. If not, upgrade so you don't have to worry anymore!", "Watch the ads so you don't starve to death from the app! Or the upgrade key will help you escape.", "A few seconds of advertising will help keep this app from crashing, my friend! If you hate interruptions, upgrade and you're done.", "Sorry! Advertising is to help this app survive the day, or you can spend a little bit to avoid being bothered by ads.", "Advertising is how I 'keep' this app healthy! Or you can choose to upgrade so no one tells anyone.", "Please watch the ads and help this application not 'dull'. Upgrade and you will 'escape'!", "By watching ads you keep this app from 'exhausting'! Or upgrade to avoid trouble!", "Thank you so much for watching the ad! If not, upgrade to hide yourself.", "Thank you for watching the ad so that this application doesn't 'cry for help'! If you want peace and quiet, you don't have to worry about upgrading.", "Thank you for watching the ad so this app doesn't 'crash'! Or upgrade so no one bothers me."
        };

        /// <summary>
        /// Fifteen apology lead-ins, each ending with a colon, used by GetRandomXinLoiBangTho.
        /// </summary>
        public static List<string> ListXINLOIDENBANGTHO = new List<string>
        {
            "Can you forgive me, I'm a jokester? To make up for it, give you a poem with a great rhyme:", "My personality is humorous. In return, good poetry is available, please enjoy:", "If there is any mistake from me, please be lenient. Now here is a poem for you, if you listen to it, will you be happy?:", "My personality is playful, I hope you will forgive all mistakes. As compensation, I will give you a poem right away, I hope you will like it:", "I joked too much and made a mistake! But it's okay, here's a poem, hopefully it will make you smile:", "The mistake is because I often joke, please forgive me! To appease me, I give you a poem, after reading it, you will immediately forget your mistake:", "It seems like I've gone too far with the joke. I hope you're not angry, here's a poem for you, it's too good:", "If there are any mistakes, please forgive my joking. For now, please enjoy this compensation poem:", "It's my fault, I often joke! To atone, I would like to give you a poem, accept it as reconciliation:", "A little joke, a little mistake, please forgive me. And to make up for it, I have a poem for you:", "Sorry for joking too much, if I made you unhappy. Now to make up for it, I dedicate this poem to you:", "If there are any mistakes, please blame it on my sense of humor. To make up for it, please accept this poem:", "I often joke, and this time it seems I've gone too far. To make up for it, I'll give you a poem, hoping to please:", "If my joke makes you sad, I'm sorry! To make peace, I have a poem, hoping to make you happier:", "If you accidentally make a mistake due to my joking nature, I hope you will forgive me. To make up for it, I'll send you a poem. Listen to it to see if you can make up for it:"
        };

        /// <summary>
        /// Twelve "come back later" messages for GetRandomQuayLaiSau. Each mentions waiting or
        /// upgrading, and the picking logic treats them all alike.
        /// </summary>
        public static List<string> ListQUAYLAISAU = new List<string>
        {
            "Sorry, I have to go talk to VIP guests now, come back later or pay for priority!", "Sorry, I have an appointment with someone important. See you next time, unless you want to invest in my PRO plan!", "I need to run to serve VIP guests. Please consider upgrading to PRO so you don't get left out!", "The boss told me to go home and not talk nonsense anymore. The boss said you wait an hour or upgrade and will let me come back to serve you.", "It was fun talking to you but now I have to go home to serve VIP guests, please wait a bit or pay more to continue talking!", "I have to go meet VIP guests, come back later or upgrade to PRO so you don't have to wait too long!", "Sorry, the owner asked me to go back to serve VIP guests. Please come back later, or upgrade, I will be right back!", "The boss forced me to serve VIP guests. If you come back later or upgrade to president, I will serve you immediately!", "Now I have to do a secret mission with VIP guests. Come back later or upgrade to be served immediately!", "Goodbye because I have to go serve VIP guests to earn money for the boss. Please come back later or upgrade to VIP and then catch me again,", "Uh oh, now I have to go serve VIP guests to save the boss from bankruptcy. You can wait or just upgrade to become a hero with me!", "Sorry, I have to take care of VIP guests to make money for the owner. Do you want to be one of them? Just upgrade!"
        };

        /// <summary>
        /// Greeting templates for GetRandomXinChaoLamTho. The ABC and ADF tokens sit at different
        /// positions in different entries, so code that replaces them has to search the whole
        /// string rather than a fixed offset.
        /// </summary>
        public static List<string> ListXinChaoLamTho = new List<string>
        {
            "Hello ABC, I'm ADF, writing a poem for you. Be patient, it's coming soon!", "Hello ABC! ADF here. I'm trying to write a poem as a gift for you. Please wait a moment, remember not to run away!", "Hello ABC, I'm ADF. I wrote some poems for you. Waiting for a word... if there's anything wrong, please accept it gently!", "Hello ABC, ADF here. I'm writing a poem for you, wait a minute, I'm still looking for rhymes!", "It's ADF, hello ABC! I'm composing a fun poem for you, wait a minute, I promise I won't disappoint you!", "Hello ABC, ADF here, I'm writing a poem to send to you. Stay where you are, don't leave!", "Hello ABC, ADF is busy composing poetry for you, please wait a moment, don't rush!", "Aloha ABC, ADF is producing poetry to give to you! Wait a minute, the poetry is here!", "Hey ABC, ADF is trying its hand at poetry to give to you. Please wait a moment, the poem is super powerful for arranging the oven!", "ABC! ADF is struggling mentally to compose poetry. Wait for me a moment, you will definitely laugh!", "Hello ABC, it's ADF. I'm writing something very poetic to give to you, wait a minute, hope it doesn't turn out to be a disaster!", "ABC, my friend, ADF here is trying to be a poet to give to you. Just wait for me a little bit of music, the poetry will come!", "Hello ABC, ADF is a fraud claiming to write poetry for you. Wait a minute, I'm trying not to let the poetry turn into bitter coffee!", "Hello ABC, ADF is composing poetry for you, wait a moment, it won't take long, just a century!"
        };

        /// <summary>
        /// Nine "poem is coming" lines for GetRandomDangRanTho, used while the poem is still being
        /// produced.
        /// </summary>
        public static List<string> ListDangRanTho = new List<string>
        {
            "I'm trying to push the poem out... It's almost out!", "Wait a minute, I'm rolling out the red carpet for poetry to pass through.", "In a little while, I'm giving the poem a cup of coffee, I'm about to wake up!", "My poem is still wearing a dress, please wait a bit so she can act a little!", "I'm rescuing poetry from the deep cave of my mind, just wait a minute and it will be there!", "My poem is still sleepy, please wait a bit for it to wake up!", "My phone is in boot mode, the computer is a bit old so it's running a little slow!", "Poetry is hiding in my soul, I'm trying to persuade it to come out and play.", "Wait a minute, the poem is being pushed... It's... almost out!"
        };

        /// <summary>
        /// Twenty-eight property and luxury items for GetBatDongSanGiauCo. The list is separate
        /// from ListTaiSanGiauCo even though the two overlap in theme.
        /// </summary>
        public static List<string> ListBatDongSanGiauCo = new List<string>
        {
            "Coastal Villa", "Penthouse", "Castle", "Ancient Villa", "4 star hotel", "Luxury Apartment", "House on the lake", "Garden villas", "High-class townhouse", "Duplex apartment", "Golf course villa", "Resort", "French-style villa", "Italian style villa", "Seaside resort", "Riverside Villa",
            "5-star resort", "Commercial townhouse", "Hillside Villa", "Terrace Apartment", "Luxury restaurant", "Trading company", "Private Island", "Hotel chain", "Horse Farm", "Villa in Dubai", "private jet", "supercar"
        };

        /// <summary>
        /// Thirty-one asset items for GetTaiSanGiauCo. One entry is listed twice, which gives it
        /// double weight.
        /// </summary>
        public static List<string> ListTaiSanGiauCo = new List<string>
        {
            "Lamborghini supercar", "Yacht", "Rolex watch", "Diamond ring", "Private jet", "1,000,000 USD", "Collecting classic cars", "Picasso's Painting", "Patek Philippe Watches", "Jewelry Collection", "Ferrari supercar", "Personal wine cellar", "Villa on top of the mountain", "Tesla electric car", "100 Bitcoins", "Diamond Collection",
            "Sailboat", "Lamborghini Aventador", "Ferrari supercar", "Bentley Continental GT car", "Rolls-Royce car", "Porsche 911", "Aston Martin car", "Maserati Quattroporte", "McLaren 720S", "Mercedes sports car", "Audi R8 car", "Gucci shirt", "Chanel handbag", "LV Monogram Suitcase", "Hermes Birkin Bag"
        };

        /// <summary>
        /// Shared source for GetRandomChoTraLoiBangTho and GetRandomChoTraLoiTho. Editing this list
        /// changes the output of both methods.
        /// </summary>
        public static List<string> ListCHOLAMTHO = new List<string>
        {
            "Wait a minute, I'm brainstorming your poem!", "Wait a minute, your poem is in the process of fermenting.", "The poem is being pressed, please wait a moment!", "Wait a minute... I'm pushing the poem... It's almost out", "Wait a minute, I'm in the lab creating a poem for you.", "The poem is being baked, please wait a moment to take it out!", "Wait a minute, the content of the poem is being exaggerated!", "Filtering verses from the system, please wait.", "Wait a moment, I'm trying to fish for poetry in the ocean of thoughts.", "Your poem is on its way, stuck at an intersection somewhere."
        };
        /// <summary>
        /// Fourteen topic prompts for GetRandomHoiChuDeTho. Each asks which topic the next poem
        /// should take.
        /// </summary>
        public static List<string> ListHOICHUDETHO = new List<string>
        {
            "What topic is your creative sky calling for next?", "Tell me, what topic is your poet's brain craving?", "What topic does your poetry want to 'play' today?", "What topic do you want to 'talk' about next?", "Now, what topic shall we talk about for the next poem?", "Next poem, what topic do you want to talk about?", "Which topic will be the true love of the next poem you want to write?", "Which theme will be honored in the next poem?", "Next poem, what topic will we adventure to?", "Next, what topic is calling you?", "In your next poem, what theme do you want to express your emotions through?", "Now, what topic shall we flirt with for the next poem?", "New masterpiece, what topic do you want to talk about?", "Which theme will be the star of the next poem?"
        };

        #endregion
    }

}
