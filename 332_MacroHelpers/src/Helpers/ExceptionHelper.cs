/*
 * Builds error-report text from an exception. The text holds its full ToString output, then the
 * method at the top of the root cause's stack trace, then the method below that with its parameter
 * types, with blank lines between sections.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace MacroHelpers.Helpers
{
    public static class ExceptionHelper
    {
        public static string GetExceptionInfo(Exception ex)
        {
            string message = ex.ToString() + Environment.NewLine + Environment.NewLine;

            string topStackFrame;
            string subStackFrame;
            ParseException(ex, out topStackFrame, out subStackFrame);

            message += topStackFrame + Environment.NewLine + Environment.NewLine;
            message += subStackFrame;

            return message;
        }

        private static void ParseException(Exception ex, out string topStackFrame, out string subStackFrame)
        {
            // Frames come from GetBaseException, so with wrapped exceptions they name where the
            // innermost exception was thrown.
            StackTrace trace = new StackTrace(ex.GetBaseException());

            // Both start empty, so a trace with zero or one frame still gives usable strings.
            topStackFrame = string.Empty;
            subStackFrame = string.Empty;
            if (trace.FrameCount > 0)
            {
                MethodBase method = trace.GetFrame(0).GetMethod();
                topStackFrame = method.DeclaringType?.ToString() + "." + method.Name;
            }
            if (trace.FrameCount > 1)
            {
                MethodBase method = trace.GetFrame(1).GetMethod();
                // For example, a frame in Ns.Parser.Read(string, int) renders as
                // "Ns.Parser.Read(System.String, System.Int32)".
                subStackFrame = method.DeclaringType?.ToString() + "." + method.Name + "(" + string.Join(", ", method.GetParameters().Select(x => x.ParameterType)) + ")";
            }
        }

        public static void NotifyOfError(Exception ex, string subject, string body, string testName = null)
        {
            
        }
    }
}
