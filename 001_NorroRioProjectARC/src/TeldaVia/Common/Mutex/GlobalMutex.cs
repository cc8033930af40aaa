/*
 * Wraps a named system mutex whose name is the fixed prefix joined by a hyphen to the connection
 * string, so "abc" gives Global\SBCollector-abc and processes passing the same string share one
 * lock. An instance creates or opens the mutex, caches it in _mutex, and then waits on, releases
 * and disposes it. The two static WaitOne overloads instead build a short-lived mutex, run an
 * action while holding it and release it.
 */
using System;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace TeldaVia.Common.Mutex
{
  public class GlobalMutex : IDisposable
  {
    public const string MutexName = @"Global\SBCollector";

    private System.Threading.Mutex _mutex;

    public System.Threading.Mutex RawMutex
    {
      get { return _mutex; }
    }


    public System.Threading.Mutex Create(string connectionString)
    {
      bool created = false;
      return Create(connectionString, ref created);
    }

    public System.Threading.Mutex Create(string connectionString, ref bool created)
    {
      // Only the first call builds the mutex; later calls return the cached one and leave created
      // untouched.
      if (_mutex == null)
      {
        var name = string.Format(@"{0}-{1}", MutexName, connectionString);
        var mutexAccessSecurity = new MutexSecurity();
        // The access rule lets the Everyone group fully control the mutex, so processes under
        // other accounts can open it.
        mutexAccessSecurity.AddAccessRule(new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow));
        _mutex = new System.Threading.Mutex(false, name, out created, mutexAccessSecurity);
      }
      return _mutex;
    }

    public System.Threading.Mutex Open(string connectionString)
    {
      if (_mutex == null)
      {
        var name = string.Format(@"{0}-{1}", MutexName, connectionString);
        System.Threading.Mutex mutex = null;
        // Opening asks only for wait and release rights, and if no mutex of that name exists yet
        // it is created instead.
        if (System.Threading.Mutex.TryOpenExisting(name, MutexRights.Modify | MutexRights.Synchronize, out mutex))
        {
          _mutex = mutex;
        }
        else
        {
          _mutex = this.Create(connectionString);
        }
      }
      return _mutex;
    }


    public bool WaitOne()
    {
      // Before Create or Open has run there is nothing to wait on, so the call reports success at
      // once.
      if (_mutex == null)
      {
        return true;
      }

      return _mutex.WaitOne();
    }

    public bool WaitOne(int millisecond)
    {
      if (_mutex == null)
      {
        return true;
      }

      return _mutex.WaitOne(millisecond);
    }

    public void Release()
    {
      if (_mutex != null)
      {
        // ReleaseMutex throws when the calling thread does not own the mutex; that exception is
        // only traced, not rethrown.
        try
        {
          _mutex.ReleaseMutex();
        }
        catch (Exception ex)
        {
          Trace.WriteLine(ex);
        }
      }
    }

    public static bool WaitOne(int msec, string connectionString, Action action)
    {
      MutexSecurity mutexAccessSecurity = new MutexSecurity();
      mutexAccessSecurity.AddAccessRule(new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow));

      bool created = false;

      var name = string.Format(@"{0}-{1}", MutexName, connectionString);
      using (var mutex = new System.Threading.Mutex(false, name, out created, mutexAccessSecurity))
      {
        // On timeout the action never runs and false is returned.
        bool isMutex = mutex.WaitOne(msec, true);

        if (isMutex)
        {
          // If the action throws, ReleaseMutex still runs before the exception leaves this method.
          try
          {
            action.Invoke();
          }
          finally
          {
            mutex.ReleaseMutex();
          }
        }

        mutex.Close();

        return isMutex;
      }
    }

    public static bool WaitOne(string connectionString, Action action)
    {
      //セキュリティの設定を作成する
      MutexSecurity mutexAccessSecurity = new MutexSecurity();
      mutexAccessSecurity.AddAccessRule(new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow));

      bool created = false;

      var name = string.Format(@"{0}-{1}", MutexName, connectionString);
      using (var mutex = new System.Threading.Mutex(false, name, out created, mutexAccessSecurity))
      {
        bool isMutex = mutex.WaitOne();

        try
        {
          if (isMutex)
          {
            action.Invoke();
          }
        }
        finally
        {
          mutex.ReleaseMutex();
        }
        mutex.Close();
        return isMutex;
      }
    }


    public void Dispose()
    {
      if (_mutex != null)
      {
        _mutex.Close();
        _mutex.Dispose();
        // Clearing the field lets a later Create or Open build a fresh mutex.
        _mutex = null;
      }
    }
  }
}
