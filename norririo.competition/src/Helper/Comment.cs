/*
 * Holds comment text linked to either a single or a multi entry, and each constructor sets one of
 * the two links. The constructors write _commentValue directly, bypassing SetProperty, while later
 * edits go through CommentValue.
 */
using System;
using norririo.resources;

namespace norririo.competition.Helper
{
    [Serializable]
    public class Comment : EntityBase
    {
        public SingleEntry SingleEntry { get; set; }
        public MultiEntry MultiEntry { get; set; }

        public Comment()
        {
        }

        public Comment(string value, SingleEntry entry)
        {
            _commentValue = value;
            SingleEntry = entry;
        }

        public Comment(string value, MultiEntry entry)
        {
            _commentValue = value;
            MultiEntry = entry;
        }

        private string _commentValue;

        public string CommentValue
        {
            get { return _commentValue; }
            set { SetProperty(ref _commentValue, value); }
        }
    }
}
