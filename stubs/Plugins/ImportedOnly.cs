// Stand-in for the plugins the app only imports (Plugin.MtAdmob, Plugin.StoreReview, Plugin.SimpleAudioPlayer, Plugin.AudioRecorder): one type keeps each namespace.
namespace Plugin.MtAdmob { static class CrossMTAdmob { } }
namespace Plugin.StoreReview { static class CrossStoreReview { } }
namespace Plugin.SimpleAudioPlayer { static class CrossSimpleAudioPlayer { } }
namespace Plugin.AudioRecorder { static class AudioRecorderService { } }
