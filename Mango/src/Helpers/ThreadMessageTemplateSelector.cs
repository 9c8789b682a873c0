/*
 * Chooses the cell layout for each entry of a message thread by the entry's view-model type. The
 * user's own messages, other people's messages and date separators each get their own cell, and
 * anything else gets a blank cell.
 */
using Mango.Views;
using Xamarin.Forms;

namespace Mango.Helpers
{
    public class ThreadMessageTemplateSelector : DataTemplateSelector
    {
        #region Private Fields

        private readonly DataTemplate _messageMineTemplate;
        private readonly DataTemplate _messageOthersTemplate;
        private readonly DataTemplate _dateSeparatorTemplate;
        private readonly DataTemplate _emptyTemplate;

        #endregion

        #region Constructors

        /// <summary>
        /// The four templates are built once here, and the same instances are returned for every
        /// item, so all items of one kind share one DataTemplate.
        /// </summary>
        public ThreadMessageTemplateSelector()
        {
            _messageMineTemplate = new DataTemplate(typeof(MessagesMineViewCell));
            _messageOthersTemplate = new DataTemplate(typeof(MessagesOthersViewCell));
            _dateSeparatorTemplate = new DataTemplate(typeof(MessagesDateSeparatorViewCell));
            _emptyTemplate = new DataTemplate(typeof(EmptyViewCell));
        }

        #endregion

        #region Methods

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is MessagesOthersViewModel)
            {
                return _messageOthersTemplate;
            }

            if (item is MessagesMineViewModel)
            {
                return _messageMineTemplate;
            }

            if (item is MessagesDateSeparatorViewModel)
            {
                return _dateSeparatorTemplate;
            }

            // Null, or any item of another type, gets EmptyViewCell instead of causing an
            // exception.
            return _emptyTemplate;
        }

        #endregion
    }
}
