-- Back end 的数据库结构：文章、内容、扩展信息、文章栏目与文章标签关联，以及查询用到的用户、访问量与栏目表
CREATE TABLE IF NOT EXISTS article_articles (
    ArticleID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Title VARCHAR(255),
    SecondTitle VARCHAR(255),
    Description VARCHAR(255),
    Keywords VARCHAR(255),
    CustomUrl VARCHAR(255),
    ExternalLinks VARCHAR(255),
    ImgFormat VARCHAR(255),
    CreatedByUserID INT,
    CreatedTime DATETIME,
    PublicUser VARCHAR(255),
    PublicTime DATETIME,
    OrderTime DATETIME,
    isPublic INT,
    isRecommend TINYINT(1),
    isTop TINYINT(1)
);

-- 文章内容，以文章编号为主键（无自增），插入后 LAST_INSERT_ID() 仍是文章编号
CREATE TABLE IF NOT EXISTS article_content (
    ArticleID INT NOT NULL PRIMARY KEY,
    ArticleContent LONGTEXT
);

CREATE TABLE IF NOT EXISTS article_articleinfo (
    ArticleInfoID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ArticleID INT NOT NULL,
    ArticleInfoKey INT NOT NULL,
    ArticleInfoValue LONGTEXT,
    CreatedTime DATETIME
);

CREATE TABLE IF NOT EXISTS article_articlecolumns (
    ArticleColumnID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ArticleID INT NOT NULL,
    ColumnID INT NOT NULL,
    CreatedTime DATETIME
);

CREATE TABLE IF NOT EXISTS article_articletags (
    ArticleTagID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ArticleID INT NOT NULL,
    TagID INT NOT NULL,
    CreatedTime DATETIME
);

CREATE TABLE IF NOT EXISTS user_users (
    UserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    RealName VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS log_views (
    ContentID INT NOT NULL PRIMARY KEY,
    `View` INT,
    DayView INT,
    DayViewTime DATETIME,
    WeekView INT,
    WeekViewTime DATETIME,
    MouthView INT,
    MouthViewTime DATETIME,
    YearView INT,
    YearViewTime DATETIME
);

-- 栏目树（Ralrotix.Column），ArticleCache 按名称查找 编辑 与 系统分类
CREATE TABLE IF NOT EXISTS column_columns (
    ColumnID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ParentID INT NOT NULL DEFAULT 0,
    ColumnName VARCHAR(255)
);

INSERT IGNORE INTO column_columns (ColumnID, ParentID, ColumnName) VALUES (1, 0, '编辑'), (2, 0, '系统分类');
