-- The suite's MySQL schema (database AVM600System), written from the SQL in the code.
-- Re-loadable: mysql -uroot AVM600System < Database/AVM600System.sql
-- One DROP + CREATE per table; flags are INT 0/1 (the code reads them as "1"/"0").

-- Streams of every camera, NVR channel and DVR channel (one row per stream).
DROP TABLE IF EXISTS avmediaserver;
CREATE TABLE avmediaserver (
    SysId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    DeviceId INT NOT NULL DEFAULT 0,
    SourceIp VARCHAR(64) NOT NULL DEFAULT '',
    SourcePort INT NOT NULL DEFAULT 80,
    SourceCh VARCHAR(64) NOT NULL DEFAULT '',
    ScaledSourceCh VARCHAR(64) NOT NULL DEFAULT '',
    SourceUserId VARCHAR(64) NOT NULL DEFAULT '',
    SourceUserPw VARCHAR(64) NOT NULL DEFAULT '',
    StreamingState VARCHAR(32) NOT NULL DEFAULT '',
    mapping_ch_id INT NOT NULL DEFAULT 0,
    health_check INT NOT NULL DEFAULT 0,
    FlagEnabled INT NOT NULL DEFAULT 1,
    MjpegResolution VARCHAR(32) NOT NULL DEFAULT '',
    IsProfileCamera INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS privilege_device;
CREATE TABLE privilege_device (
    device_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    device_name VARCHAR(128) NOT NULL DEFAULT '',
    device_info VARCHAR(255) NOT NULL DEFAULT '',
    device_group_id INT NOT NULL DEFAULT 0,
    device_args VARCHAR(255) NOT NULL DEFAULT '',
    is_multicast INT NOT NULL DEFAULT 0,
    device_channels INT NOT NULL DEFAULT 1,
    dvrch_group_id INT NOT NULL DEFAULT 0,
    status VARCHAR(64) NOT NULL DEFAULT '',
    is_osdmenu INT NOT NULL DEFAULT 0,
    customsound VARCHAR(255) NULL DEFAULT NULL
);

-- Device models.
DROP TABLE IF EXISTS privilege_device_group;
CREATE TABLE privilege_device_group (
    device_group_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    device_group_name VARCHAR(128) NOT NULL DEFAULT '',
    device_group_info VARCHAR(128) NOT NULL DEFAULT '',
    is_NVR INT NOT NULL DEFAULT 0,
    is_DVR INT NOT NULL DEFAULT 0,
    is_PTZ INT NOT NULL DEFAULT 0,
    is_Zoom INT NOT NULL DEFAULT 0,
    is_CameraStorage INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS privilege_device_additional;
CREATE TABLE privilege_device_additional (
    device_id INT NOT NULL PRIMARY KEY,
    device_mac VARCHAR(32) NOT NULL DEFAULT '',
    enforce_status INT NOT NULL DEFAULT 0,
    alarm_out INT NOT NULL DEFAULT 0,
    schedule_id INT NOT NULL DEFAULT 0,
    trigger_alarm INT NOT NULL DEFAULT 0
);

-- Health-check history of the devices' push status.
DROP TABLE IF EXISTS privilege_push_device_status;
CREATE TABLE privilege_push_device_status (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    device_id INT NOT NULL DEFAULT 0,
    status VARCHAR(128) NOT NULL DEFAULT '',
    status_time DATETIME NULL,
    user_name VARCHAR(64) NOT NULL DEFAULT ''
);

-- Cameras reached directly on an NVR's pass-through port.
DROP TABLE IF EXISTS privilege_device_camera_direct;
CREATE TABLE privilege_device_camera_direct (
    DeviceId INT NOT NULL PRIMARY KEY,
    SourceIp VARCHAR(64) NOT NULL DEFAULT '',
    SourcePort INT NOT NULL DEFAULT 80,
    SourceUserId VARCHAR(64) NOT NULL DEFAULT '',
    SourceUserPw VARCHAR(64) NOT NULL DEFAULT '',
    device_group_id INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS privilege_user_device_permission;
CREATE TABLE privilege_user_device_permission (
    userId INT NOT NULL,
    deviceId INT NOT NULL,
    live INT NOT NULL DEFAULT 0,
    playback INT NOT NULL DEFAULT 0,
    backup INT NOT NULL DEFAULT 0,
    record INT NOT NULL DEFAULT 0,
    PRIMARY KEY (userId, deviceId)
);

DROP TABLE IF EXISTS privilege_building;
CREATE TABLE privilege_building (
    building_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    building_name VARCHAR(128) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS privilege_floor;
CREATE TABLE privilege_floor (
    floor_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    floor_name VARCHAR(128) NOT NULL DEFAULT '',
    building_id INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS privilege_area;
CREATE TABLE privilege_area (
    area_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    area_name VARCHAR(128) NOT NULL DEFAULT '',
    floor_id INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS privilege_device_area_mapping;
CREATE TABLE privilege_device_area_mapping (
    device_id INT NOT NULL,
    area_id INT NOT NULL,
    PRIMARY KEY (device_id, area_id)
);

-- IO boxes and their ports.
DROP TABLE IF EXISTS io_controllers;
CREATE TABLE io_controllers (
    device_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    device_name VARCHAR(128) NOT NULL DEFAULT '',
    ip_address VARCHAR(64) NOT NULL DEFAULT '',
    port INT NOT NULL DEFAULT 80,
    model VARCHAR(64) NOT NULL DEFAULT '',
    username VARCHAR(64) NOT NULL DEFAULT '',
    password VARCHAR(64) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS io_controllers_ports;
CREATE TABLE io_controllers_ports (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    device_id INT NOT NULL DEFAULT 0,
    port_num INT NOT NULL DEFAULT 0,
    is_input INT NOT NULL DEFAULT 0,
    color VARCHAR(16) NOT NULL DEFAULT '',
    out_port_mapping INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS io_push_status;
CREATE TABLE io_push_status (
    io_device_id INT NOT NULL PRIMARY KEY,
    input_port_status VARCHAR(64) NOT NULL DEFAULT '',
    output_port_status VARCHAR(64) NOT NULL DEFAULT '',
    update_time DATETIME NULL
);

DROP TABLE IF EXISTS io_push_log;
CREATE TABLE io_push_log (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    io_device_id INT NOT NULL DEFAULT 0,
    io_name VARCHAR(128) NOT NULL DEFAULT '',
    io_ip VARCHAR(64) NOT NULL DEFAULT '',
    io_port INT NOT NULL DEFAULT 0,
    io_model VARCHAR(64) NOT NULL DEFAULT '',
    io_status VARCHAR(255) NOT NULL DEFAULT '',
    status_time DATETIME NULL
);

-- What an IO input or a device's event triggers.
DROP TABLE IF EXISTS iomapping;
CREATE TABLE iomapping (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    source_device_id INT NOT NULL DEFAULT 0,
    mapping_channel INT NOT NULL DEFAULT 0,
    is_source_io INT NOT NULL DEFAULT 0,
    io_name VARCHAR(128) NOT NULL DEFAULT '',
    preset_id INT NOT NULL DEFAULT 0,
    alarm_out INT NOT NULL DEFAULT 0,
    digital_out INT NOT NULL DEFAULT 0,
    target_device_id INT NOT NULL DEFAULT 0,
    target_io_device_id INT NOT NULL DEFAULT 0
);

-- Event and status log; the code passes every value as text ('' for an empty user).
DROP TABLE IF EXISTS av_status_log;
CREATE TABLE av_status_log (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    log_id INT NOT NULL DEFAULT 0,
    device_id INT NOT NULL DEFAULT 0,
    device_name VARCHAR(255) NOT NULL DEFAULT '',
    user_id VARCHAR(32) NOT NULL DEFAULT '',
    user_name VARCHAR(255) NOT NULL DEFAULT '',
    user_icon_path VARCHAR(255) NOT NULL DEFAULT '',
    area_id INT NOT NULL DEFAULT 0,
    area_name VARCHAR(128) NOT NULL DEFAULT '',
    floor_id INT NOT NULL DEFAULT 0,
    floor_name VARCHAR(128) NOT NULL DEFAULT '',
    building_id INT NOT NULL DEFAULT 0,
    building_name VARCHAR(128) NOT NULL DEFAULT '',
    status_icon_path VARCHAR(255) NOT NULL DEFAULT '',
    status_time DATETIME NULL,
    duration INT NOT NULL DEFAULT 0,
    is_event INT NOT NULL DEFAULT 0,
    event_type_id INT NOT NULL DEFAULT 0,
    is_remote INT NOT NULL DEFAULT 0,
    group_name VARCHAR(128) NOT NULL DEFAULT '',
    rfid_status_id INT NOT NULL DEFAULT 0,
    rfid_path VARCHAR(255) NOT NULL DEFAULT '',
    tlog_id INT NOT NULL DEFAULT 0,
    media_name VARCHAR(255) NOT NULL DEFAULT '',
    media_path VARCHAR(512) NOT NULL DEFAULT '',
    temp_used INT NOT NULL DEFAULT 0,
    memo TEXT NULL
);

DROP TABLE IF EXISTS av_recording_schedule;
CREATE TABLE av_recording_schedule (
    schedule_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    schedule_name VARCHAR(128) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS record_info;
CREATE TABLE record_info (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    device_id INT NOT NULL DEFAULT 0
);

-- The event the web page selected for the monitor.
DROP TABLE IF EXISTS selections;
CREATE TABLE selections (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ptz VARCHAR(8) NOT NULL DEFAULT '0',
    event_rowid INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS trigger_type;
CREATE TABLE trigger_type (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    trigger_name VARCHAR(128) NOT NULL DEFAULT '',
    trigger_icon_path VARCHAR(255) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS trigger_data;
CREATE TABLE trigger_data (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    device_id INT NOT NULL DEFAULT 0,
    rule_id VARCHAR(32) NOT NULL DEFAULT '',
    trigger_time DATETIME NULL,
    trigger_name VARCHAR(128) NOT NULL DEFAULT '',
    is_event INT NOT NULL DEFAULT 0,
    is_motion INT NOT NULL DEFAULT 0,
    trigger_from VARCHAR(64) NOT NULL DEFAULT ''
);

-- User actions (UserActionLogging).
DROP TABLE IF EXISTS system_log;
CREATE TABLE system_log (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    log_content TEXT NULL,
    log_time DATETIME NULL,
    user_controller_id VARCHAR(64) NOT NULL DEFAULT ''
);

-- CMS clients that receive the recorder's system log (043 RemoteLog).
DROP TABLE IF EXISTS cms_client;
CREATE TABLE cms_client (
    rowid INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    client_ip VARCHAR(64) NOT NULL DEFAULT ''
);

-- Event monitor (009/010): its settings, and per device whether an event opens the live view and
-- on which 15-minute slots of a weekday (schedule: comma-separated 0/1 flags; day 0 is Sunday).
DROP TABLE IF EXISTS event_monitor_setting;
CREATE TABLE event_monitor_setting (
    setting_name VARCHAR(64) NOT NULL PRIMARY KEY,
    setting_value VARCHAR(255) NOT NULL DEFAULT ''
);
INSERT INTO event_monitor_setting (setting_name, setting_value) VALUES
    ('MaxShowEventDuration', '10'), ('EventLimit', '0'), ('SnapShotFolder', '');

DROP TABLE IF EXISTS event_live_device;
CREATE TABLE event_live_device (
    device_id INT NOT NULL PRIMARY KEY,
    is_show INT NOT NULL DEFAULT 1
);

DROP TABLE IF EXISTS event_live_schedule;
CREATE TABLE event_live_schedule (
    device_id INT NOT NULL,
    day_of_week INT NOT NULL,
    schedule TEXT NULL,
    PRIMARY KEY (device_id, day_of_week)
);

-- Folders of the quick-playback control (049): setting_name SnapshotPath or BackupPath.
DROP TABLE IF EXISTS quickplay_setting;
CREATE TABLE quickplay_setting (
    setting_name VARCHAR(64) NOT NULL PRIMARY KEY,
    setting_value VARCHAR(255) NOT NULL DEFAULT ''
);
