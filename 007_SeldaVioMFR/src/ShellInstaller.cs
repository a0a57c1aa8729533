/*
 * Registers or unregisters this assembly for COM through RegistrationServices, which runs the
 * handler's register and unregister functions; a false result or an exception ends in a message
 * box.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

namespace SeldaVio.MFR
{
    public class ShellInstaller
    {
        public void Install()
        {
            bool bRegistered = false;
            try
            {
                RegistrationServices regAsm = new RegistrationServices();
                // SetCodeBase records the assembly's file path in the registration so COM can load
                // it from where it lies.
                bRegistered = regAsm.RegisterAssembly(
                    GetType().Assembly,
                    AssemblyRegistrationFlags.SetCodeBase);
            }
            catch (System.Exception ) { }
            
            if (!bRegistered)
                MessageBox.Show("Shell registration failed.");
        }
        public void Uninstall()
        {
            bool bUnregistered = false;
            try
            {
                RegistrationServices regAsm = new RegistrationServices();
                bUnregistered = regAsm.UnregisterAssembly(
                        GetType().Assembly);
            }
            catch (System.Exception ) { }

            if (!bUnregistered)
                MessageBox.Show("Shell unregistration failed.");
        }

    }
}
