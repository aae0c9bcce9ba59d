/*
 * Backs a dialog in which the user picks one of two deduction options, each with its own remaining
 * count, or only views those counts. OnDialogOpened reads the counts from the dialog parameters
 * and decides which options are shown, which carry a check box and which is preselected. The two
 * check properties keep at most one option selected. Confirming closes the dialog with Yes and an
 * isorno parameter naming the choice, while the buy button closes it with Retry and no parameters.
 */
using Prism.Commands;
using Prism.Common;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Windows;
using System.Windows.Input;

namespace RenmeTra.WebShow.Ctl.ViewModels
{
    public class ConsumeViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Display text for the first option's count; also filled from the ResidueTimes parameter
        /// when both named counts parse to zero.
        /// </summary>
        private string _residueTimes;
        public string ResidueTimes
        {
            get { return _residueTimes; }
            set { SetProperty(ref _residueTimes, value); }
        }

        private string _titleText = "请选择抵扣方案";
        public string TitleText
        {
            get { return _titleText; }
            set { SetProperty(ref _titleText, value); }
        }
        /// <summary>
        /// Collapsed only in the view-only mode set at the end of OnDialogOpened; otherwise it
        /// keeps the enum default, Visible.
        /// </summary>
        private Visibility _isSearchPage;
        public Visibility isSearchPage
        {
            get { return _isSearchPage; }
            set { SetProperty(ref _isSearchPage, value); }
        }

        private string _residueTimes2;
        public string ResidueTimes2
        {
            get { return _residueTimes2; }
            set { SetProperty(ref _residueTimes2, value); }
        }

        private Visibility _remainingqualityoVisibility;
        public Visibility remainingqualityoVisibility
        {
            get { return _remainingqualityoVisibility; }
            set { SetProperty(ref _remainingqualityoVisibility, value); }
        }

        private Visibility _remainingqualitytVisibility;
        public Visibility remainingqualitytVisibility
        {
            get { return _remainingqualitytVisibility; }
            set { SetProperty(ref _remainingqualitytVisibility, value); }
        }

        private Visibility _remainingqualityoCheckVisibility;
        public Visibility remainingqualityoCheckVisibility
        {
            get { return _remainingqualityoCheckVisibility; }
            set { SetProperty(ref _remainingqualityoCheckVisibility, value); }
        }

        private Visibility _remainingqualitytCheckVisibility;
        public Visibility remainingqualitytCheckVisibility
        {
            get { return _remainingqualitytCheckVisibility; }
            set { SetProperty(ref _remainingqualitytCheckVisibility, value); }
        }

        /// <summary>
        /// Setting either check to true clears the other. SetProperty returns false when the value
        /// is unchanged, which stops the two setters from calling each other again: setting this to
        /// true sets the other to false, whose setter then sees false and goes no further.
        /// </summary>
        private bool _remainingqualityoCheck;
        public bool remainingqualityoCheck
        {
            get { return _remainingqualityoCheck; }
            set
            {
                if (SetProperty(ref _remainingqualityoCheck, value))
                {
                    if (value) remainingqualitytCheck = false; // 互斥逻辑
                }
            }
        }

        private bool _remainingqualitytCheck;
        public bool remainingqualitytCheck
        {
            get { return _remainingqualitytCheck; }
            set
            {
                if (SetProperty(ref _remainingqualitytCheck, value))
                {
                    if (value) remainingqualityoCheck = false; // 互斥逻辑
                }
            }
        }

        public event Action<IDialogResult> RequestClose;
        public ICommand BtnOKCommand { get; private set; }
        public ICommand BtnBuyCommand { get; private set; }
        public ConsumeViewModel()
        {
            BtnOKCommand = new DelegateCommand(BtnOK_Click);
            BtnBuyCommand = new DelegateCommand(BtnBuy_Click);
        }
        /// <summary>
        /// Closes with Retry and no parameters, which is distinct from the Yes that BtnOK_Click
        /// returns.
        /// </summary>
        private void BtnBuy_Click()
        {
            RaiseRequestClose(new DialogResult(ButtonResult.Retry));
        }


        /// <summary>
        /// Maps the selection to isorno: "1" for the second option, "0" for the first, and an empty
        /// string when neither is checked. The empty case arises when both options are offered and
        /// the user confirms without picking one.
        /// </summary>
        private void BtnOK_Click()
        {
            DialogParameters dialogParameters = new DialogParameters();
            string isorno = "";
            if (remainingqualitytCheck)
            {
                isorno = "1";
            }
            else if (remainingqualityoCheck)
            {
                isorno = "0";
            }
            else
            {
                isorno = "";
            }

            dialogParameters.Add("isorno", isorno);

            RaiseRequestClose(new DialogResult(ButtonResult.Yes, dialogParameters));
        }

        /// <summary>
        /// Default heading; it is replaced by the PageTitle parameter and compared with the
        /// view-only title at the end of OnDialogOpened.
        /// </summary>
        private string _title = "确认抵扣";
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            //PageTitle
            if (parameters.ContainsKey("PageTitle"))
            {
                Title = parameters.GetValue<string>("PageTitle");
            }
            if (parameters.ContainsKey("remainingqualityo"))
            {
                ResidueTimes = parameters.GetValue<string>("remainingqualityo");
            }
            if (parameters.ContainsKey("remainingqualityt"))
            {
                ResidueTimes2 = parameters.GetValue<string>("remainingqualityt");
            }
            // 根据传入参数设置初始状态
            int remainingqualityo1 = 0;
            int remainingqualityt1 = 0;
            // TryParse leaves 0 for a missing, empty or non-numeric count, so such values act as
            // zero below.
            int.TryParse(ResidueTimes, out remainingqualityo1);
            int.TryParse(ResidueTimes2, out remainingqualityt1);
            // Fallback: when both named counts are zero and a ResidueTimes parameter is given,
            // that value becomes the first option's count and its display text, and the second
            // count stays at zero.
            if (parameters.ContainsKey("ResidueTimes") && remainingqualityo1 == 0 && remainingqualityt1 == 0)
            {
                string dykcstr = parameters.GetValue<string>("ResidueTimes");
                if (remainingqualityo1 == 0 && remainingqualityt1 == 0)
                {
                    int.TryParse(dykcstr, out remainingqualityo1);
                    ResidueTimes = dykcstr;
                }
            }

            // Only the second option has a count, so it is shown alone with its check box hidden
            // and preselected. For example, remainingqualityo "0" and remainingqualityt "4" give
            // this case, and confirming returns isorno "1".
            if (remainingqualityo1 == 0 && remainingqualityt1 > 0)
            {
                remainingqualityoVisibility = Visibility.Collapsed;
                remainingqualitytVisibility = Visibility.Visible;
                remainingqualitytCheckVisibility = Visibility.Collapsed;
                remainingqualitytCheck = true;
            }
            // Mirror case: only the first option is shown and preselected, so confirming returns
            // isorno "0".
            if (remainingqualityo1 > 0 && remainingqualityt1 == 0)
            {
                remainingqualitytVisibility = Visibility.Collapsed;
                remainingqualityoVisibility = Visibility.Visible;
                remainingqualityoCheckVisibility = Visibility.Collapsed;
                remainingqualityoCheck = true;
            }
            // Both options are available, so both are shown with check boxes and neither is
            // preselected. Any other combination, such as both counts zero or a negative count,
            // matches no branch and leaves every visibility at its default.
            if (remainingqualityo1 > 0 && remainingqualityt1 > 0)
            {
                remainingqualitytVisibility = Visibility.Visible;
                remainingqualityoVisibility = Visibility.Visible;
                remainingqualitytCheckVisibility = Visibility.Visible;
                remainingqualityoCheckVisibility = Visibility.Visible;
            }

            // View-only mode swaps the heading and collapses both check boxes and the isSearchPage
            // element, but keeps any preselection made above.
            if (Title == "剩余次数查看")
            {
                TitleText = "请查看抵扣方案";
                remainingqualitytCheckVisibility = Visibility.Collapsed;
                remainingqualityoCheckVisibility = Visibility.Collapsed;
                isSearchPage = Visibility.Collapsed;
            }
        }

        public virtual void RaiseRequestClose(IDialogResult dialogResult)
        {
            RequestClose?.Invoke(dialogResult);
        }
    }
}
