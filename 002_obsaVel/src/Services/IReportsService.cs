/*
 * Single entry point for reporting exceptions; Report accepts any Exception.
 */
using System;

namespace obsaVel.Services
{
    public interface IReportsService
    {
        void Report(Exception e);
    }
}
