/*
 * Lists the machine's drives and wraps each DriveInfo, exposing its name, its root directory and a
 * drive type reduced to DeviceType values. The constructor is private, so instances come only from
 * GetDevices.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Selraren.Applications.DirectoryAnalyzer.FileSystem
{
  /// <summary>デバイス(ドライブ)の情報を表す</summary>
  /// <remarks>1つのインスタンスは1つのデバイスを表す</remarks>
  public class Device
  {
    private DriveInfo info;

    #region 静的メソッドによるインスタンス生成
    /// <summary>マシン上に接続されているすべてのデバイスの情報を取得する</summary>
    /// <returns>マシン上に接続されているデバイスの一覧</returns>
    public static Device[] GetDevices()
    {
      List<Device> devices = new List<Device>();

      // Creates one Device per drive the system reports, in the order DriveInfo.GetDrives returns
      // them.
      foreach(DriveInfo devInfo in DriveInfo.GetDrives())
      {
        devices.Add(new Device(devInfo));
      }

      return devices.ToArray();
    }
    #endregion

    #region コンストラクタ
    private Device(DriveInfo info)
    {
      // Requires: info にnullを指定することは出来ない
      if(info == null) throw new ArgumentNullException("info");

      this.info = info;
    }
    #endregion

    #region プロパティ
    /// <summary>デバイスの情報を表す System.IO.DriveInfo を取得する</summary>
    public DriveInfo Info
    {
      get
      {
        return info;
      }
    }

    /// <summary>デバイスのルートディレクトリを取得する</summary>
    public Directory RootDirectory
    {
      get
      {
        // Creates a fresh Directory on each call, so size and child caches are not shared between
        // calls.
        return new Directory(info.RootDirectory.FullName);
      }
    }

    /// <summary>デバイスの種類を取得する</summary>
    /// <returns>デバイスの種類を表す DeviceType</returns>
    public DeviceType Type
    {
      get
      {
        // Only fixed, optical, network and removable drives map to named types. Every other
        // DriveType, such as a RAM disk or a drive with no root directory, becomes Unknown.
        switch(info.DriveType) {
          case DriveType.Fixed:
            return DeviceType.Fixed;
          case DriveType.CDRom:
            return DeviceType.CDRom;
          case DriveType.Network:
            return DeviceType.Network;
          case DriveType.Removable:
            return DeviceType.Removable;
          default:
            return DeviceType.Unknown;
        }
      }
    }

    /// <summary>デバイスの名前を取得する</summary>
    /// <returns>デバイスの名前(論理名、ドライブレター)</returns>
    public string Name
    {
      get
      {
        return info.Name;
      }
    }
    #endregion

    #region オブジェクト文字列化
    /// <summary>オブジェクトを文字列化する</summary>
    /// <returns>オブジェクトを表す文字列</returns>
    public override string ToString()
    {
      string devTypeStr = string.Empty;

      // Appends a Japanese drive-type label in parentheses, e.g. "C:\ (label)". For Unknown the
      // label stays empty and only the name is returned.
      switch(Type) {
        case DeviceType.Fixed:
          devTypeStr = "固定ドライブ";
          break;
        case DeviceType.CDRom:
          devTypeStr = "光学ドライブ";
          break;
        case DeviceType.Network:
          devTypeStr = "ネットワークドライブ";
          break;
        case DeviceType.Removable:
          devTypeStr = "リムーバブルデバイス";
          break;
        default:
          devTypeStr = string.Empty;
          break;
      }

      if(devTypeStr == string.Empty)
        return Name;

      return string.Format("{0} ({1})", Name, devTypeStr);
    }
    #endregion
  }
}
