/*
 * Declares an empty contract, so any class can implement it without adding members.
 */
namespace DriveQuote.Contracts
{
    public interface IRotativaPDFService
    {
    }
}
