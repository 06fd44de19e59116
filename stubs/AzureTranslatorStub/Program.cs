/*
 * Starts the Azure Translator stand-in for a run of the program: the port is the first argument
 * (a free one if none); point the Azure settings at the printed addresses. Enter stops it.
 */
using System;

namespace AzureTranslatorStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = new AzureTranslatorServer(args.Length > 0 ? int.Parse(args[0]) : 0))
            {
                Console.WriteLine($"TranslateBasePath = {server.BaseUri}");
                Console.WriteLine($"TokenBasePath = {server.TokenBaseUri}");
                Console.ReadLine();
            }
        }
    }
}
