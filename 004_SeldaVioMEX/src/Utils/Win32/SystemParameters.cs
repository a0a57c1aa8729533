namespace SeldaVio.MEX.Utils.Win32
{
}
