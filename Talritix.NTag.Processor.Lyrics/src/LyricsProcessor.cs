namespace Talritix.NTag.Processor.Lyrics
{
    /// <summary>
    /// A tag processor implementation for Lyrics3 tags
    /// </summary>
    [TagProcessor]
    internal class LyricsProcessor : ProcessorBase
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public LyricsProcessor()
        {
        }

        /// <summary>
        /// Left empty because this processor holds no state or resources to set up.
        /// </summary>
        public override void StartupProcessor()
        {
        }

        /// <summary>
        /// Nothing to release, since startup acquires nothing.
        /// </summary>
        public override void ShutdownProcessor()
        {
        }

        /// <summary>
        /// The name of this processor
        /// </summary>
        public override string Name
        {
            get { return "Lyrics"; }
        }

        /// <summary>
        /// The description of this processor
        /// </summary>
        public override string Description
        {
            get { return "Tag processor for Lyrics3 format tags"; }
        }

        /// <summary>
        /// Priority is low
        /// </summary>
        public override int Priority
        {
            get { return 50; }
        }
    }
}
