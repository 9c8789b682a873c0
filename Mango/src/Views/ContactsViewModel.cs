/*
 * Backs a contacts page: it loads contacts into an observable list, lets the user toggle each
 * contact's selection, and starts a chat thread with the selected contacts. Page load passes true
 * as the cache flag to ContactServices.GetContacts, while refresh passes false. Each command is
 * built on first access and reused afterwards.
 */
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Mango.Utils;
using Skyline.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Mango.Views
{
  internal class ContactsViewModel : BaseAppPageViewModel
  {
    private System.Windows.Input.ICommand _messagesClickedCommand;
    private System.Windows.Input.ICommand _startChatClickedCommand;
    private System.Windows.Input.ICommand _contactClickedCommand;

    #region Properties

    public FastObservableCollection<Contact> Contacts { get; set; } = new FastObservableCollection<Contact>();

    #endregion

    #region Constructors

    public ContactsViewModel()
    {
      SelectedTabIndex = 0;
    }

    #endregion

    #region Commands

    public System.Windows.Input.ICommand MessagesClickedCommand
    {
      get
      {
        // Built on first read; every later read returns the same instance.
        return _messagesClickedCommand ?? (_messagesClickedCommand = new ViewModelCommand(this, ExecuteMessagesClickedCommand));
      }
    }

    public System.Windows.Input.ICommand StartChatClickedCommand
    {
      get
      {
        return _startChatClickedCommand ?? (_startChatClickedCommand = new ViewModelCommand(this, ExecuteStartChatClickedCommand));
      }
    }

    public System.Windows.Input.ICommand ContactClickedCommand
    {
      get
      {
        return _contactClickedCommand ?? (_contactClickedCommand = new ViewModelCommand(this, ExecuteContactClickedCommand));
      }
    }

    #endregion

    #region Public Methods

    public override async Task OnPageLoadedAsync(Type previousPage, object viewParameter)
    {
      await LoadData(true);
    }

    public override async Task OnPageRefreshedAsync()
    {
      await LoadData(false);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Clears and then refills the collection, so the page shows only the latest result, and an
    /// empty result leaves it empty.
    /// </summary>
    private async Task LoadData(bool useCacheIfAvailable)
    {
      var contacts = await ContactServices.GetContacts(useCacheIfAvailable);
      Contacts.Clear();
      Contacts.AddItems(contacts);
    }

    #endregion

    #region Command Methods

    /// <summary>
    /// Async void means exceptions cannot reach a caller, so each command method catches and logs
    /// its own.
    /// </summary>
    private async void ExecuteMessagesClickedCommand()
    {
      try
      {
        await AppNavigation.PushAsync(new ConversationsView(), false, true);
      }
      catch (Exception e)
      {
        LogUtil.Log(e, nameof(ContactsViewModel));
      }
    }

    private async void ExecuteStartChatClickedCommand()
    {
      try
      {
        // With nothing selected, only an alert is shown and no thread is started.
        if (Contacts.Any(x => x.IsSelected))
        {
          var participants = new List<Participant>();
          var user = await UserService.GetLoggedInUser();

          // Forces the logged-in user's own contact into the selection. For example, if A and B
          // are selected and the user U is in the list, the participants are A, B and U in list
          // order. If U is not in the list, U is not added as a participant here.
          var myContact = Contacts.Where(x => x.Id == user.Id).FirstOrDefault();
          if (myContact != null && !myContact.IsSelected)
          {
            myContact.IsSelected = true;
          }

          foreach (var item in Contacts.Where(x => x.IsSelected))
          {
            participants.Add(new Participant
            {
              Id = item.Id,
              Name = item.Name,
              TypeName = item.TypeName
            });
          }

          // The new thread is handed to the pushed view as its view parameter.
          await AppNavigation.PushAsync(new ThreadMessagesView(), false, false, new Thread { Participants = participants });
        }
        else
        {
          await AppNavigation.DisplayAlert("", AppResources.StartChatErrorMessage, AppResources.Ok);
        }
      }
      catch (Exception e)
      {
        // Any failure, including in the user lookup, is logged and then shows the same alert as an
        // empty selection.
        LogUtil.Log(e, nameof(ContactsViewModel));
        await AppNavigation.DisplayAlert("", AppResources.StartChatErrorMessage, AppResources.Ok);
      }
    }

    private void ExecuteContactClickedCommand(object item)
    {
      try
      {
        // Null items and items that are not a Contact are ignored, and a Contact's selection is
        // flipped on each click.
        if (item != null && item is Contact)
        {
          (item as Contact).IsSelected = !(item as Contact).IsSelected;
        }
      }
      catch (Exception e)
      {
        LogUtil.Log(e, nameof(ContactsViewModel));
      }
    }

    #endregion
  }
}
