/*
 * Disposable task contract exposing log paths and levels, a Process call on an untyped parameter
 * that reports success, and a Result string.
 */
using System;

namespace Soldafen.Api.Task
{
    public interface IApi : IDisposable
    {
        string Result { get;set;}
        string LogDir {get;set;}
        string LogFileName { get;set;}
        string ErrLogFileName { get;set;}
        string LogLevel {get;set;}
        string ErrLogLevel { get;set;}
        bool Process(object param);
    }

   
}
