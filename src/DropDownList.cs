/*
 * Two property attributes each carry a class name and a function name. DropDownListFunction stores
 * both names exactly as given. DropDownListFunctionWithFallback decides its class name when
 * constructed: it scans every type in the assemblies loaded in the current domain for one whose
 * full name equals className1 and that has a public method named functionName. If it finds one,
 * the class name is className1; otherwise it is className2.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using FreeImageAPI;


namespace DRARORO
{
    [AttributeUsage(System.AttributeTargets.Property)]
    public sealed class DropDownListFunction : Attribute
    {
        private string mClassName;
        private string mFunctionName;

        public DropDownListFunction(string className, string functionName)
        {
            mClassName = className;
            mFunctionName = functionName;
        }

        public string ClassName
        {
            get { return mClassName; }
        }

        public string FunctionName
        {
            get { return mFunctionName; }
        }
    }

    [AttributeUsage(System.AttributeTargets.Property)]
    public sealed class DropDownListFunctionWithFallback : Attribute
    {
        private string mClassName;
        private string mFunctionName;

        public string ClassName
        {
            get { return mClassName; }
        }

        public string FunctionName
        {
            get { return mFunctionName; }
        }

        public DropDownListFunctionWithFallback(string className1, string className2, string functionName)
        {
            // flag records whether a matching type and method were found in any assembly.
            bool flag = false;
            this.mFunctionName = functionName;
            AppDomain currentDomain = AppDomain.CurrentDomain;

            Assembly[] assemblys = currentDomain.GetAssemblies();
            foreach (Assembly assemblyItem in assemblys)
            {
                Type[] types = assemblyItem.GetTypes();
                foreach(Type typeItem in types)
                {
                    // The match compares against Type.FullName, so className1 must include the
                    // namespace, for example DRARORO.SomeType rather than SomeType.
                    if (typeItem.FullName == className1)
                    {
                        MethodInfo method = typeItem.GetMethod(functionName);
                        if (method != null)
                        {
                            this.mClassName = className1;
                            flag = true;
                            // This break leaves only the inner loop, so later assemblies are still
                            // scanned, but mClassName stays className1 because nothing else
                            // assigns it.
                            break;
                        }
                    }
                }
            }

            // When no loaded type matched, className2 is stored unchecked.
            if (!flag)
            {
                this.mClassName = className2;
            }
        }
    }
}
