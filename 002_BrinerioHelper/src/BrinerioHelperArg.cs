/*
 * Builds and parses the /ProviderMsgEnum=<integer> switch and maps the parsed value to a message.
 * setBrinerioHelperArg(DefaultImmSeting) yields /ProviderMsgEnum=1, which getBrinerioHelperArg
 * parses back to DefaultImmSeting.
 */
using System;
public class BrinerioHelperArg
{
    public static readonly string BRINERIO_HELPER_APP_NAME = "BrinerioHelper";
    public static readonly string BRINERIO_HELPER_ARG_PREFIX = "ProviderMsgEnum";
    private static readonly string SET_ARG_STRING = "/" + BRINERIO_HELPER_ARG_PREFIX + "=";
    public enum ProviderMsgEnum
    {
        none,
        DefaultImmSeting
    }
    public static string setBrinerioHelperArg(ProviderMsgEnum arg)
    {
        return SET_ARG_STRING + Convert.ToInt32(arg).ToString();
    }

    public static string replaceArgString(string argString)
    {
        return argString.Replace(SET_ARG_STRING, "");
    }

    public static ProviderMsgEnum getBrinerioHelperArg(string arg)
    {
        try
        {
            if (string.IsNullOrEmpty(arg))
            {
                return ProviderMsgEnum.none;
            }
            string value = replaceArgString(arg);
            // Enum.Parse accepts numbers that aren't defined members, such as 5, which is why
            // IsDefined is checked; unparsable text throws and falls through to none.
            ProviderMsgEnum providerMsgEnum = (ProviderMsgEnum)Enum.Parse(typeof(ProviderMsgEnum), value);
            if (Enum.IsDefined(typeof(ProviderMsgEnum), providerMsgEnum))
            {
                return providerMsgEnum;
            }
        }
        catch
        {
        }
        return ProviderMsgEnum.none;
    }
    public static string convertEnumString(ProviderMsgEnum argEnum)
    {
        // Only DefaultImmSeting has a message, so none yields an empty string.
        if (argEnum != ProviderMsgEnum.DefaultImmSeting)
        {
            return string.Empty;
        }
        return "偵測到您設定追音輸入法為「文采」的預設輸入法。已經更改設定。";
    }
}
