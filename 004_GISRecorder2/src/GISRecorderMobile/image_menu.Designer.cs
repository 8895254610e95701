namespace GISRecorderMobile
{
}
