/*
 * Distinct command codes 1 to 4; no member equals zero, so default(CopyDataCommand) names no
 * command.
 */
namespace CoreUtils.Common
{
    public enum CopyDataCommand
    {
        APP_UPDATE_INIT_DATA = 1,
        FENVILIA_AUTO_START = 2,
        FENVILIA_NOT_AUTO_START = 3,
        HELP_ON_MESSAGE = 4
    }
}
