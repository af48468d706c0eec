namespace Talritix.Onyx5.Export
{
}
