/*
 * Splits a list into one index range per processor and runs the caller's method on each range
 * through asynchronous delegate calls, then waits for all of them before returning. Each call gets
 * the whole list with a start and end bound, and each range's end is the next range's start.
 */
using System.Collections;

namespace Daldaren.Utilities
{
    public class WorkDivisor
    {
        public delegate void WorkItemMethod(WorkItemArgs args);
        public class WorkItemArgs
        {
            private int s;
            private int e;
            private IList objs;
			
            public int StartIndex {
                get {
                    return s;
                }
            }
            public int EndIndex {
                get {
                    return e;
                }
            }
            public IList Objects {
                get {
                    return objs;
                }
            }
			
            public WorkItemArgs(int start, int end, IList objects) {
                s = start;
                e = end;
                objs = objects;
            }
        }
		
        public static void DivideWork(IList objects, WorkItemMethod method)
        {
            int config_numProc = System.Environment.ProcessorCount;
            int itemSize = objects.Count;
            // Adding 1 covers the remainder: 10 items on 4 processors give span 3, so the ranges
            // are 0-3, 3-6, 6-9 and 9-10.
            int processSpan = itemSize / config_numProc + 1;
            System.IAsyncResult[] r_x = new System.IAsyncResult[config_numProc]; //returned values of async calls
            for (int i = 0; i < config_numProc; i++) {
                int start = i * processSpan;
                int end = start + processSpan;
                if (end >  itemSize) end =  itemSize;
                WorkItemArgs args = new WorkItemArgs(start, end, objects);

                // Passing the delegate as the state object lets the waiting loop recover it and
                // call EndInvoke.
                r_x[i] = method.BeginInvoke(args, null, method);
            }
			
            for (int a = 0; a < config_numProc; a++) {
                ((WorkItemMethod)r_x[a].AsyncState).EndInvoke(r_x[a]);
            }
        }
    }
}
