/*
 * Shows the file browser as a full-window modal dialog and hands the chosen file to a caller's
 * callback. ShowDialog builds the dialog on the UI thread and shows it on the current activity's
 * FragmentManager; OnCreateView then finds the AMFFileListFragment by id, switches it to
 * ModalBrowser mode with the requested selection mode, file types and name, and forwards its view
 * model's FileSelectionCompleted event. A pick and a cancel both reach the callback, a cancel with
 * null path and name.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.Graphics.Drawables;
using WelteFen.UI.Fragments;
using Android.App;
using Android.Content;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Delegates;

namespace WelteFen.UI.Dialogs
{
	public class AMFFileBrowserDialogFragment : DialogFragment
	{
		AMFFileListFragment m_FileBrowser;

		readonly FileSelectionMode m_Mode;
		readonly string m_Title;
		readonly string[] m_FileTypes;
		readonly string m_FileName;

		public event FileSelectionCompletedEvent FileSelectionCompleted = delegate {  };

		public AMFFileBrowserDialogFragment(string title, FileSelectionMode mode, string[] fileTypes, string fileName)
		{
			m_Title = title;
			m_Mode = mode;
			m_FileTypes = fileTypes;
			m_FileName = fileName;
		}

		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			Android.Views.View view = inflater.Inflate(Resource.Layout.FileBrowserDialog, container, false);
			// When no fragment is found by this id, no selection event is wired and only a cancel
			// reaches the caller.
			m_FileBrowser = (AMFFileListFragment)FragmentManager.FindFragmentById(Resource.Id.slidingFragment);

			if (m_FileBrowser != null)
			{
				m_FileBrowser.UpdateConfiguration(FileBrowserMode.ModalBrowser, m_Mode, m_FileTypes, m_FileName);
				m_FileBrowser.ViewModel.FileSelectionCompleted += HandleFileSelectionCompleted;
			}

			return view;
		}

		void HandleFileSelectionCompleted(object sender, string filePath, string fileName)
		{
			FileSelectionCompleted(sender, filePath, fileName);
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			if (m_FileBrowser != null)
			{
				// Detaches the forwarding handler and removes the list fragment, so neither stays
				// attached after this view is gone.
				m_FileBrowser.ViewModel.FileSelectionCompleted -= HandleFileSelectionCompleted;

				FragmentManager.BeginTransaction().Remove(m_FileBrowser).Commit();
			}
		}

		public override Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
		{
			RelativeLayout rootLayout = new RelativeLayout(Activity);
			rootLayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			Dialog dialog = base.OnCreateDialog(savedInstanceState);

			dialog.SetContentView(rootLayout);
			dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			dialog.SetTitle(m_Title);

			return dialog;
		}

		public override void OnCancel(Android.Content.IDialogInterface dialog)
		{
			base.OnCancel(dialog);
			// A cancel reports null path and name, so callers must treat nulls as nothing chosen.
			FileSelectionCompleted(this, null, null);
		}

		static internal void ShowDialog(string title, FileSelectionMode mode, string[] fileTypes, Action<string,string> itemSelectedCallBack, string fileName = null)
		{
			AMFApp.Container.Get<IUIProvider>().BeginOnUiThread(() =>
			{
				AMFFileBrowserDialogFragment fileDialog = new AMFFileBrowserDialogFragment(title, mode, fileTypes, fileName);
				fileDialog.RetainInstance = false;
				// The caller's callback runs first, then the dialog dismisses itself.
				fileDialog.FileSelectionCompleted += delegate (object sender, string filePath, string fileName)
				{
					itemSelectedCallBack(filePath, fileName);
					fileDialog.Dismiss();
				};

				fileDialog.Show(((Activity)AMFApp.Container.Get<IUIProvider>().CurrentContext).FragmentManager, "tag");
			});
		}
	}
}
