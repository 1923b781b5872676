namespace CustomExtensions
{
    public static class UITweenerExtension
    {
        /// <summary>
        /// Plays the tween forward from its start, whichever way it last played.
        /// </summary>
        public static void PlayFromBeginning(this UITweener tweener)
        {
            tweener.PlayForward();
            tweener.ResetToBeginning();
        }
    }
}
