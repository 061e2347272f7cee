namespace Common.Utils {
    public static class ConvertExtension {
        /// <summary>
        /// 按 Converter.Convert 的规则转换
        /// </summary>
        public static T Convert<T>(this object value) {
            return Converter.Convert<T>(value);
        }
    }
}
