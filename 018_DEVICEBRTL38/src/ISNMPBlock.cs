using System.Collections.Generic;

namespace DEVICE_BRTL38
{ 
    /// <summary>
    /// Default argument values here apply to every call made through ISNMPBlock; defaults on an
    /// implementing class apply only when called through that class's type, so editing these
    /// changes all interface callers.
    /// </summary>
    public interface ISNMPBlock
    {
        /// <summary>
        /// Lấy tất cả tham số
        /// </summary>
        List<SNMPCommandField> GetFields();

        /// <summary>
        /// GetSNMPFields - Lấy các tham số cấu hình
        /// </summary>
        /// <param name="IsFactory">Tham số có bị ảnh hưởng bởi factory.ini hay không ?</param>
        List<object> GetSNMPFields(bool IsFactory = true, bool IsIni = true);
        
        /// <summary>
        /// SyncData - Thiết lập các giá trị cho thiết bị BRTL38
        /// </summary>
        /// <param name="autorefresh">TRUE - tự động refresh / FALSE - chỉ gửi giá trị</param>
        bool SyncData(bool autorefresh = true, bool forcerefresh = false);
    
        /// <summary>
        /// Trả về giao diện cấu hình
        /// </summary>
        /// <param name="superuser"> TRUE - có quyền thay đổi cấu hình / FALSE - không có quyền thay đổi cấu hình</param>
        /// <param name="onlyconfig"> TRUE - trả về interface chỉ có phần cấu hình / FALSE - trả về toàn bộ interface </param>
        List<object> GetFieldConfig(bool superuser, bool onlyconfig);
    }
}
