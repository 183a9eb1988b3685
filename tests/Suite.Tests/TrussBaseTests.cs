using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Information;
using LormeNix.TrussBase;
using Xunit;

namespace Suite.Tests
{
    // Part 300 (LormeNix.TrussBase.Objects.dll): the review messages that a truss's design data keeps,
    // through part 275's ReviewMessageCollection over part 300's base.
    public class TrussBaseTests
    {
        [Fact]
        public void UniqueReviewMessageIsUpdatedOrRemovedByTypeAndId()
        {
            ReviewMessageCollection messages = new ReviewMessageCollection();
            messages.AddGeneral(ReviewMessageType.Warning, 7, true, "a");
            messages.AddGeneral(ReviewMessageType.Warning, 7, ReviewMessageDisplay.Design, true, "b");
            AlmedexReviewMessage message = Assert.Single(messages.GeneralList);
            Assert.Equal("b", message.Text);
            Assert.Equal(ReviewMessageDisplay.User, message.Display);

            messages.AddGeneral(ReviewMessageType.Warning, 7, false, "c");
            messages.AddGeneral(ReviewMessageType.Fatal, 7, true, "");
            Assert.Equal(new[] { "b", "c" }, messages.GeneralList.Select(m => m.Text).ToArray());

            messages.AddGeneral(ReviewMessageType.Warning, 7, true, "");
            Assert.Equal("c", messages.Find(ReviewMessageType.Warning, 7).Text);
            Assert.Null(messages.Find(ReviewMessageType.Warning, 7, "b"));
        }

        [Fact]
        public void DeletingAnIdRemovesItsMessagesOfEveryType()
        {
            ReviewMessageCollection messages = new ReviewMessageCollection();
            messages.AddGeneral(ReviewMessageType.Warning, 1, true, "w");
            messages.AddGeneral(ReviewMessageType.Fatal, 1, true, "f");
            messages.AddGeneral(ReviewMessageType.Information, 2, true, "i");

            messages.DeleteMessageIDs(1);

            Assert.Equal("i", Assert.Single(messages.GetMessages()).Text);
            Assert.Empty(messages.GetMessages(ReviewMessageType.Fatal));
        }

        [Fact]
        public void SavedReviewMessagesReadBackAndAnEmptyListReadsBackEmpty()
        {
            ReviewMessageCollection messages = new ReviewMessageCollection { ProgramName = "TD" };
            messages.AddGeneral(ReviewMessageType.Fatal, 3, ReviewMessageDisplay.DesignManufacture, true, "over");

            var read = (ReviewMessageCollection)SerializationHelper.ToObject(SerializationHelper.ToBytes(messages));
            AlmedexReviewMessage message = Assert.Single(read.GeneralList);
            Assert.Equal("TD", read.ProgramName);
            Assert.Equal(new object[] { "over", ReviewMessageType.Fatal, 3u, ReviewMessageDisplay.DesignManufacture },
                new object[] { message.Text, message.Type, message.Id, message.Display });

            var clone = (ReviewMessageCollection)read.Clone();
            Assert.NotSame(message, Assert.Single(clone.GeneralList));

            var empty = (ReviewMessageCollection)SerializationHelper.ToObject(SerializationHelper.ToBytes(new ReviewMessageCollection()));
            Assert.Empty(empty.GeneralList);
        }
    }
}
