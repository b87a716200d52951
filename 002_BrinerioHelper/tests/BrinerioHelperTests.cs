/*
 * Tests the helper's argument round trip and its window. setBrinerioHelperArg writes
 * "/ProviderMsgEnum=<number>", and getBrinerioHelperArg accepts a number or a name, falling back
 * to none. Program.Main, invoked on a UI thread, must show ShowTipControl with the matching
 * notice.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Going9.TestSupport;
using Xunit;

namespace BrinerioHelper.Tests
{
    public class BrinerioHelperTests
    {
        /// <summary>
        /// Runs Program.Main with the arguments and returns the text its window shows.
        /// </summary>
        private static string RunAndReadTip(params string[] args)
        {
            string tip = null;
            UiThread.Run(() =>
            {
                // The timer is started before Main so that Main's own message loop fires it;
                // closing the form lets Main return.
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    // Assumes the helper's window is the only open form.
                    var form = Application.OpenForms[0];
                    Assert.IsType<ShowTipControl>(form);
                    Assert.True(form.Visible);
                    tip = form.Controls["lblTip"].Text;
                    form.Close();
                };
                timer.Start();
                // Main is static and non-public, so reflection finds it; the args array is wrapped
                // so it arrives as the single parameter.
                typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            });
            return tip;
        }

        [Fact]
        public void ArgumentSelectsTheNoticeShown()
        {
            string arg = BrinerioHelperArg.setBrinerioHelperArg(BrinerioHelperArg.ProviderMsgEnum.DefaultImmSeting);
            Assert.Equal("/ProviderMsgEnum=1", arg);
            Assert.Equal(BrinerioHelperArg.convertEnumString(BrinerioHelperArg.ProviderMsgEnum.DefaultImmSeting), RunAndReadTip(arg));
            // With no arguments the label is empty and argFromAp goes back to none after the first
            // run set DefaultImmSeting.
            Assert.Equal("", RunAndReadTip());
            Assert.Equal(BrinerioHelperArg.ProviderMsgEnum.none, Program.argFromAp);
        }

        [Theory]
        [InlineData("/ProviderMsgEnum=1", BrinerioHelperArg.ProviderMsgEnum.DefaultImmSeting)]
        [InlineData("/ProviderMsgEnum=DefaultImmSeting", BrinerioHelperArg.ProviderMsgEnum.DefaultImmSeting)]
        [InlineData("/ProviderMsgEnum=7", BrinerioHelperArg.ProviderMsgEnum.none)]
        [InlineData("/ProviderMsgEnum=abc", BrinerioHelperArg.ProviderMsgEnum.none)]
        [InlineData("", BrinerioHelperArg.ProviderMsgEnum.none)]
        public void ParsesTheArgument(string arg, BrinerioHelperArg.ProviderMsgEnum expected)
        {
            Assert.Equal(expected, BrinerioHelperArg.getBrinerioHelperArg(arg));
        }

        [Fact]
        public void OnlyDefaultImmSetingHasText()
        {
            Assert.Equal("", BrinerioHelperArg.convertEnumString(BrinerioHelperArg.ProviderMsgEnum.none));
            Assert.NotEmpty(BrinerioHelperArg.convertEnumString(BrinerioHelperArg.ProviderMsgEnum.DefaultImmSeting));
        }
    }
}
