/*
 * Builds an IApi from a namespace-qualified type name in this assembly. An unknown name throws,
 * because throwOnError is true, and the type needs a public parameterless constructor.
 */
using System;
using System.Reflection;

namespace Soldafen.Api.Task
{
    /// <summary>
    /// 任务工厂：按类全名创建任务
    /// </summary>
    public static class TaskFactory
    {
        /// <summary>
        /// 创建任务
        /// </summary>
        /// <param name="className">任务类的全名(含命名空间)</param>
        /// <returns>任务</returns>
        public static IApi GetApi(string className)
        {
            Type type = Assembly.GetExecutingAssembly().GetType(className, true);
            return (IApi)Activator.CreateInstance(type);
        }
    }
}
