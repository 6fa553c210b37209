/*
 * Declares an internal class that has no fields, properties or methods.
 */
namespace PrinoVex.Recovery.Edb
{
    internal class EdbFileHeader
    {
    }
}
