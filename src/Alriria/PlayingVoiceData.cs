/*
 * Plain record of a voice id, the speaking actor and a track index. It has no behaviour of its
 * own.
 */
namespace Alriria
{
    public class PlayingVoiceData
    {
        public int voiceId;
        public GameDefine.ACTOR actor;
        public int trackIdx;
    }
}
