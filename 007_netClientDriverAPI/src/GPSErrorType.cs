/// <summary>
/// Lists six GPS error types with implicit values 0 through 5, ERR_TYPE_RMS being 0.
/// </summary>
public enum GPSErrorType
{
    ERR_TYPE_RMS,
    ERR_TYPE_STD_DEV,
    ERR_TYPE_1SIGMA,
    ERR_TYPE_CEP_SEP,
    ERR_TYPE_NONE,
    ERR_TYPE_EHE_EPE
};
