using Prism.Services.Dialogs;
using RenmeTra.WebShow.Ctl.ViewModels;
using System.Windows.Input;
using Xunit;

namespace Tests.CommonView
{
    /// <summary>"ConsumeView": which paid quota to deduct (OK -> Yes + isorno) or buy more (Retry).</summary>
    public class ConsumeViewModelTests
    {
        // Opens the dialog with the parameters 011 CtrLoginBase passes (ints) and presses a button.
        static IDialogResult Press(ConsumeViewModel vm, System.Func<ConsumeViewModel, ICommand> button)
        {
            IDialogResult result = null;
            vm.RequestClose += r => result = r;
            button(vm).Execute(null);
            return result;
        }

        static ConsumeViewModel Open(int o, int t, int residue)
        {
            var vm = new ConsumeViewModel();
            vm.OnDialogOpened(new DialogParameters { { "ResidueTimes", residue }, { "remainingqualityo", o }, { "remainingqualityt", t } });
            return vm;
        }

        [Fact]
        public void Ok_closes_with_Yes_and_the_chosen_quota_the_last_choice_winning()
        {
            var vm = Open(3, 5, 8);
            Assert.Equal("3", vm.ResidueTimes);
            Assert.Equal("5", vm.ResidueTimes2);
            vm.remainingqualitytCheck = true;
            vm.remainingqualityoCheck = true;   // the two choices exclude each other
            Assert.False(vm.remainingqualitytCheck);

            var result = Press(vm, m => m.BtnOKCommand);

            Assert.Equal(ButtonResult.Yes, result.Result);
            Assert.Equal("0", result.Parameters.GetValue<string>("isorno"));
        }

        [Theory]
        [InlineData(0, 2, 2, "1")]   // only quota t left: chosen for the user
        [InlineData(0, 0, 6, "0")]   // no split given: the total counts as quota o, the only one left
        [InlineData(3, 5, 8, "")]    // both left and none chosen
        public void Ok_without_a_click_deducts_the_only_quota_left(int o, int t, int residue, string isorno)
        {
            var result = Press(Open(o, t, residue), m => m.BtnOKCommand);

            Assert.Equal(ButtonResult.Yes, result.Result);
            Assert.Equal(isorno, result.Parameters.GetValue<string>("isorno"));
        }
    }
}
